/// <summary>
/// Opens the event screen on one of its frames.
/// </summary>
public class OpenParamEventPanel : UIPanelOpenParamter
{
	public int target_frame;
}
