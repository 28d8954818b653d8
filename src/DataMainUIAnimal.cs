// 主界面动物台词表: text_ids are the language ids one of which the animal says when tapped.
public class DataMainUIAnimal
{
    public uint id;
    public int[] text_ids;
}
