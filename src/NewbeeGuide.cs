using UnityEngine;

/// <summary>
/// The tutorial's guide: whether a guide runs and which step it is at.
/// </summary>
public class NewbeeGuide : SystemBasis<NewbeeGuide>
{
	private bool _guiding;
	private int _curIdx;

	public bool IsGuiding { get { return _guiding; } }

	public int CurIdx { get { return _curIdx; } }

	public static int NewbeeLayer()
	{
		return LayerMask.NameToLayer(Layers._newbee);
	}

	public void EndGuideBigStep()
	{
		_curIdx = 0;
	}

	public void EndGuide()
	{
		_guiding = false;
		_curIdx = 0;
	}
}
