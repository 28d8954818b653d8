using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorial's guide: whether a guide runs and which step it is at. The steps are the newbee
/// table's records, in big steps of 10000 (10001, 10002... belong to big step 10000). A big step
/// starts when its first record's trigger fires ("open_ui,UIID_X": that screen opened) and the
/// server has not finished it; each record is shown on the guide panel, and when the panel ends it
/// the guide goes on to the record's nextSmallIndex. The end of a big step is reported to the
/// server (2073), which keeps it in the account's finished list.
/// </summary>
public class NewbeeGuide : SystemBasis<NewbeeGuide>
{
	public const int BIG_STEP = 10000;

	private bool _guiding;
	private int _curIdx;
	private NewbeeGuidePanel _panel;

	public bool IsGuiding { get { return _guiding; } }

	public int CurIdx { get { return _curIdx; } }

	public static int NewbeeLayer()
	{
		return LayerMask.NameToLayer(Layers._newbee);
	}

	public override void Init()
	{
		// The UI root's bottom-left point that the guide panel and the battle camera measure from.
		GameObject root = SystemBasis<UIFactory>.Instance.root;
		if (root != null && root.transform.Find("newbee_lb_point") == null)
		{
			GameObject point = new GameObject("newbee_lb_point");
			point.layer = root.layer;
			point.transform.parent = root.transform;
			point.transform.position = SystemBasis<UIFactory>.Instance._UICamera.ScreenToWorldPoint(Vector3.zero);
		}
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_NewbeeGuidance_OpenUI, OnOpenUI);
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_NewbeeGuidance_CloseUI, OnCloseUI);
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_LoadScene, OnLoadScene);
		UICamera.onClick += OnUIClick;
	}

	private void OnOpenUI(EventParam param)
	{
		LoadUIEvent e = param as LoadUIEvent;
		if (e == null)
		{
			return;
		}
		// Back at the login, a running guide stops unfinished: the next login starts it again.
		if (e._ui_id == EUIResID.UIID_Register && _guiding)
		{
			_guiding = false;
			_curIdx = 0;
			_panel.Hide();
			return;
		}
		CheckTrigger("open_ui", e._ui_id.ToString());
	}

	// A scene change (a battle) stops a running guide unfinished, as the login does: the main screen starts it again.
	private void OnLoadScene(EventParam param)
	{
		if (_guiding)
		{
			_guiding = false;
			_curIdx = 0;
			_panel.Hide();
		}
	}

	private void OnCloseUI(EventParam param)
	{
		LoadUIEvent e = param as LoadUIEvent;
		if (e != null)
		{
			CheckTrigger("close_ui", e._ui_id.ToString());
		}
	}

	// Every click is handed to the panel with the clicked object's full path, as the panel compares it.
	private void OnUIClick(GameObject go)
	{
		if (!_guiding || go == null)
		{
			return;
		}
		NewbeeGuidanceEvent e = new NewbeeGuidanceEvent();
		e._fun_name = "OnClick";
		e._button_path = Util.GetFullPath(go.transform);
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_NewbeeGuidance_Trigger, e, true);
	}

	/// <summary>
	/// Starts the first big step whose first record has this trigger, unless a guide runs, the
	/// player skipped the tutorial, or the server has the big step finished.
	/// </summary>
	public void CheckTrigger(string key, string value)
	{
		if (_guiding || PlayerPrefs.GetInt("NEWBEE_IS_DONE") == 1 || PlayerData.Instance.ID <= 0)
		{
			return;
		}
		List<uint> ids = new List<uint>(NewBeeTable.Instance.GetMap().Keys);
		ids.Sort();
		foreach (uint id in ids)
		{
			NewBeeRecord record = NewBeeTable.Instance.GetData((int)id);
			string trigger;
			if (id % BIG_STEP != 1 || !record.triggers.TryGetValue(key, out trigger) || trigger != value)
			{
				continue;
			}
			if (PlayerData.Instance.isNewbeeFinished((int)id - 1))
			{
				continue;
			}
			ShowStep(record);
			return;
		}
	}

	private void ShowStep(NewBeeRecord record)
	{
		_guiding = true;
		_curIdx = (int)record.stepIndex;
		NewbeeGuidePanel panel = GetPanel();
		// Hiding first clears the bubbles, finger and drag hints of the step before.
		panel.Hide();
		panel.Show();
		panel.SetTrainProgress();
		panel.SetShowData(record);
	}

	private NewbeeGuidePanel GetPanel()
	{
		if (_panel != null)
		{
			return _panel;
		}
		GameObject go = SystemBasis<ResourceManager>.Instance.GetResource<GameObject>("NewbeeGuidePanel", true, ResPath.UIPath);
		go.name = "NewbeeGuidePanel";
		go.layer = NewbeeLayer();
		go.transform.parent = SystemBasis<UIFactory>.Instance.root.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		Object.DontDestroyOnLoad(go);
		_panel = go.GetComponent<NewbeeGuidePanel>();
		// The prefab's talk bubbles fade their text in.
		_panel._talkObject_left.transform.Find("Label_Content").gameObject.AddComponent<TweenAlpha>();
		_panel._talkObject_right.transform.Find("Label_Content").gameObject.AddComponent<TweenAlpha>();
		return _panel;
	}

	/// <summary>
	/// The panel ended the current step: the next one of the big step follows, or the big step ends.
	/// </summary>
	public void EndGuide()
	{
		NewBeeRecord record = _curIdx > 0 ? NewBeeTable.Instance.GetData(_curIdx) : null;
		if (record != null && record.nextSmallIndex > 0 && NewBeeTable.Instance.HasData(record.nextSmallIndex))
		{
			ShowStep(NewBeeTable.Instance.GetData(record.nextSmallIndex));
			return;
		}
		EndGuideBigStep();
	}

	/// <summary>
	/// Ends the big step (its last step, or the skip button): the panel hides and the server marks
	/// it finished.
	/// </summary>
	public void EndGuideBigStep()
	{
		int bigStep = _curIdx / BIG_STEP * BIG_STEP;
		_guiding = false;
		_curIdx = 0;
		if (_panel != null)
		{
			_panel.Hide();
		}
		if (bigStep > 0 && !PlayerData.Instance.isNewbeeFinished(bigStep))
		{
			NetManager.Instance.RequestCheckShowNewBee(bigStep);
		}
	}
}
