/// <summary>
/// Red-dot notices that go out once the player has seen what they point to; a new session
/// (Release on the way back to login) shows them again.
/// </summary>
public class NoticeManager : SystemBasis<NoticeManager>
{
    // The level gift (萌新) offer was opened.
    public bool Clicked萌新 = false;
    // The unread defence reports were shown.
    public bool ChallengeNoticed = false;

    public void SetChallengeNotice()
    {
        ChallengeNoticed = true;
    }

    public override void Release()
    {
        Clicked萌新 = false;
        ChallengeNoticed = false;
    }
}
