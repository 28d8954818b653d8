/// <summary>
/// The three stages a weapon passes through: waiting for its shot, flying, then hit. Their values
/// are 0, 1 and 2.
/// </summary>
public enum WeaponState
{
    WaitForShot = 0,
    Flying,
    Hit,
}
