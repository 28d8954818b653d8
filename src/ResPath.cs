/// <summary>
/// Resource folder kinds passed to GetResource; NULL is 0 and the rest count up from 1.
/// </summary>
public enum ResPath
{
    NULL = 0,
    RootPath,
    UIPath,
    MvPath,
    StageBTPath,
    DataPath,
    Camera,
    Player,
    Blood,
    Particle,
    Sound,
}
