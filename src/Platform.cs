/// <summary>
/// The sign-in platforms of a third-party account, as the login callback and the account binding name them.
/// </summary>
public enum Platform
{
    FACEBOOK = 1,
}
