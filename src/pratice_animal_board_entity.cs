/// <summary>
/// An animal or board lent to a practice battle, with its owner.
/// </summary>
public class pratice_animal_board_entity
{
    public int belonedUserID;
    public int typeID;
}
