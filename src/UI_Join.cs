/*
 * Builds a scrolling list of rows from every TableJoin entry, and each row's Go button opens that
 * entry's link. On every open it records a PlayerPrefs flag. When the spring event is running, it
 * parses the player's CD key details into an ID-to-count map and shows a ticket label on rows
 * whose ID appears in that map.
 */
using UnityEngine;
using System.Collections.Generic;


public class UI_Join :UIBasicPanel
{
	public UI_Join(){
		_resID = EUIResID.UIID_Critterverse;
	}

	public override void Awake ()
	{
		base.Awake ();

		UIEventListener.Get(transform.Find("an_center/FR_Bg/SP_Close").gameObject).onClick = (GameObject go) =>
		{
			Close();

		};
	}



	public override void Start ()
	{
		base.Start ();
	}


	public override void OnPanelOpen (UIPanelOpenParamter param)
	{
		base.OnPanelOpen (param);

		// Set to 1 on every open, not only the first.
		PlayerPrefs.SetInt(PlayerPrefsKeys.bOpenJoin,1);

		Transform grid = transform.Find("an_center/Scrollview/grid");
		Transform prefab = transform.Find("an_center/Scrollview/grid/prefab");

		bool isOpenSpringEvent = Util.GetSpringEventRestTime() > 0;
		Dictionary<int, int> dicSpringEvent = new Dictionary<int, int> ();
		// Expected format is "id,count" pairs separated by ';'. For example, "3,5;7,2" becomes
		// {3:5, 7:2}. Pieces without exactly two parts are skipped. Dictionary.Add throws on a
		// repeated ID, and int.Parse throws on non-numeric text.
		string detailCDKEY = PlayerData.Instance.SakuraCdkeyDetails;
		if (!string.IsNullOrEmpty(detailCDKEY) && isOpenSpringEvent) 
		{
			string[] cdkeys = detailCDKEY.Split (';');
			for (int i = 0; i < cdkeys.Length; i++) 
			{
				string[] cdkey = cdkeys[i].Split(',');
				if(cdkey.Length == 2)
					dicSpringEvent.Add(int.Parse(cdkey[0]),int.Parse(cdkey[1]));
			}
		}

		List<DataJoin> listJoins = new List<DataJoin>(TableJoin.Instance.GetMap().Values);
		Transform tf = null;
		for (int i = 0; i < listJoins.Count; i++) 
		{
			// Rows are named by table ID, so reopening reuses existing rows instead of cloning
			// duplicates.
			tf = grid.Find(listJoins[i].id.ToString());

			if(tf == null)
			{
				// The hidden template child "prefab" is cloned and then activated.
				GameObject go = GameObject.Instantiate(prefab.gameObject);
				tf = go.transform;
				tf.name = listJoins[i].id.ToString();
				tf.parent = grid;
				tf.localScale = Vector3.one;
				tf.gameObject.SetActive(true);
			}
			
			tf.Find("SP_Icon").GetComponent<UISprite>().spriteName = listJoins[i].icon;
			tf.Find("LB_Des").GetComponent<UILabel> ().text = Util.GetLanguageStr(listJoins[i].des_id);
			tf.Find("BT_Go/LB_Button").GetComponent<UILabel> ().text = Util.GetLanguageStr(listJoins[i].bt_id);


			if(isOpenSpringEvent && dicSpringEvent.ContainsKey((int)listJoins[i].id))
			{
				// The localized text is used as a format string, with the ticket count filling its
				// placeholder.
				string strSpringEvent = string.Format(Util.GetLanguageStr(440703), dicSpringEvent[(int)listJoins[i].id]);
				tf.Find("SP_Ticket").gameObject.SetActive(true);
				tf.Find("SP_Ticket/LB_SpringEvent").GetComponent<UILabel> ().text = strSpringEvent;
			}


			UIEventListener.Get(tf.Find("BT_Go").gameObject).onClick = (GameObject g) =>
			{
				// The ID is read back from the row name set above, so the lambda does not capture
				// the loop variable.
				int id  = int.Parse(g.transform.parent.name);
				Application.OpenURL(TableJoin.Instance.GetData(id).link);
			};

		}

		// Lays out any newly added rows.
		grid.GetComponent<UIGrid> ().Reposition ();
	}
	/// <summary>
	/// This override and the ones below only forward to the base panel.
	/// </summary>
	public override void OnPanelClose ()
	{
		base.OnPanelClose ();
	}

	public override void OnShow ()
	{
		base.OnShow ();
	}

	public override void OnHide ()
	{
		base.OnHide ();
	}

	public override void LateUpdate ()
	{
		base.LateUpdate ();
	}
	public override void Update ()
	{
		base.Update ();
	}
}
