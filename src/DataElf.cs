// 精灵表: icons, backgrounds, names and descriptions of a creature for each of its four tiers.
public class DataElf
{
    public uint id;
    public string icon_common;
    public string icon_rare;
    public string icon_super;
    public string icon_legend;
    public string elf_icon_bg_common;
    public string elf_icon_bg_rare;
    public string elf_icon_bg_super;
    public string elf_icon_bg_legend;
    public string name_common;
    public string name_rare;
    public string name_super;
    public string name_legend;
    public string des3_common;
    public string des3_rare;
    public string des3_super;
    public string des3_legend;
}
