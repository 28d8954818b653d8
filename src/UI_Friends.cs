/*
 * Drives the friends screen. It shows the player's own name, id and avatar, a sorted friend list,
 * a detail card for the selected friend, an invite-progress chest, and a four-tab add-friend popup
 * for search results, recommendations and incoming requests. Data comes from PlayerData and from
 * NetManager requests. Replies arrive as EventManager events, registered in OnPanelOpen and
 * removed in OnPanelClose, whose handlers rebuild pooled rows. Each row is renamed to its player
 * id so click handlers can get the id back with int.Parse on the name. Clicking a friend caches
 * its id, level, name and status in fields that the detail-card buttons read later.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Facebook.Unity;
using LitJson;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

public class UI_Friends : UIBasicPanel
{
	#region UI Define
	
	/// <summary>
	/// Scene references assigned in the inspector; the Find paths used throughout this class are
	/// relative to these transforms, so renaming children in the prefab breaks the lookups at
	/// runtime.
	/// </summary>
	public Transform tName,tFriend,tID,tBack,tHead,tGrid,tFriendPerfab,tFriendDetail,tBtAdd,tAddFriendParent;
	public Transform tRequestAddFriendPrefab;
	public Transform _tRecommendFriendPrefab;
	public Transform _tFriendChest;

	/// <summary>
	/// Generated power values for players whose server power is 0, keyed by player id. It is shared
	/// by the recommend and search lists and never cleared here, so a player keeps the same number
	/// for the life of this panel instance.
	/// </summary>
	Dictionary<int,int> idPowerDic=new Dictionary<int, int>();
	/// <summary>
	/// Selection cache filled in ClickedFriend's detail callback and read by the gift, delete,
	/// chat, detail and practice buttons. An id of 0 means nothing has been selected yet, which
	/// ClickedDetail checks.
	/// </summary>
	private int _cur_select_friend_id=0;
	private int _cur_select_friend_level=0;
	private string _cur_select_friend_name = string.Empty;
	private bool _selected_player_isfighting=false;
	private bool _selected_player_isOnline=false;

	/// <summary>
	/// Last recommendation list received; OpenAddFriend replays it through the event bus instead of
	/// sending a new request when it is not empty.
	/// </summary>
	List<RoleInfo> TempRecommendFriendList=new List<RoleInfo>();
	
	#endregion
	
	#region override
	
	public UI_Friends() : base()
	{		
		// _resID is what the back button passes to PopGamePanel, so it must identify this panel.
		_resID = EUIResID.UIID_Friends;
	}

	public override void Awake()
	{
		// Button wiring happens once here. Data-dependent handlers on list rows are attached
		// later, each time the rows are rebuilt.
		UIEventListener.Get(tBack.gameObject).onClick = o => { SystemBasis<UIFactory>.Instance.PopGamePanel(this._resID); };
		
		UIEventListener.Get(tFriendDetail.Find("BT_Gift").gameObject).onClick = ClickedGiveFreeMoney;
		UIEventListener.Get(tFriendDetail.Find("BT_Detail").gameObject).onClick = ClickedDetail;
		UIEventListener.Get(tFriendDetail.Find("BT_At").gameObject).onClick = OnClickPrivateTalk;
		UIEventListener.Get(tFriendDetail.Find("BT_Delete").gameObject).onClick = ClickedDeleteFriend;
		UIEventListener.Get(tFriendDetail.Find("BT_Practice").gameObject).onClick = ClickedPracticeWithFriend;
		
		UIEventListener.Get(tAddFriendParent.Find("FR_Functions/FR_AddBySearch/FR_Add/BT_Send").gameObject).onClick = ClickedAddFriend;
		UIEventListener.Get(tFriendDetail.Find("BT_Close").gameObject).onClick = ClickedCloseFriendDetail;

		// Both the empty-list hint button and the main add button open the popup on the search tab
		// by passing that tab's button object, exactly as if it had been clicked.
		UIEventListener.Get(base.transform.Find("an_center/LB_None/BT_Add").gameObject).onClick = o => {
			OpenAddFriend(tAddFriendParent.Find("FR_Buttons/BT_AddBySearch").gameObject);
		};
		UIEventListener.Get(tBtAdd.gameObject).onClick = o => {
			OpenAddFriend(tAddFriendParent.Find("FR_Buttons/BT_AddBySearch").gameObject);
		};
		
		
		UIEventListener.Get(tAddFriendParent.Find("FR_Bg/SP_BlackMask").gameObject).onClick = o=>{
			tAddFriendParent.gameObject.SetActive(false);
		};
		
		UIEventListener.Get(tAddFriendParent.Find("FR_Bg/SP_Close").gameObject).onClick = o=>{
			tAddFriendParent.gameObject.SetActive(false);
		};

		UIEventListener.Get(tAddFriendParent.Find("FR_Functions/FR_AddBySearch/FR_List/BT_Change").gameObject).onClick = o => {
			NetManager.Instance.RequestRecommendFriendList();
		};

		UIEventListener.Get(tID.Find("BT_Copy").gameObject).onClick = o=>{
			ThirdPlatformSDKManager.CopyToClipboard(PlayerData.Instance.ID.ToString());
			FloatWord.text = Util.GetLanguageStr(440506);
		};

		// The bound of 4 must match the number of children under FR_Buttons, and under
		// FR_Functions as well, because OpenAddFriend indexes both by the same loop.
		for (int i = 0; i < 4; i++) {
			UIEventListener.Get(tAddFriendParent.Find("FR_Buttons").GetChild(i).gameObject).onClick = OpenAddFriend;
		}
	}

	public override void OnPanelOpen(UIPanelOpenParamter param = null)
	{
		base.OnPanelOpen(param);
		
		// The handlers are registered before the friend list is requested, and OnPanelClose
		// removes the same four handlers so a closed panel stops reacting to them.
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_UpdateFriends, UpdateFriends);
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_RequestAddFriendListChanged, EventRequestAddFriendListChanged);

		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_GetRecommendFriend,UpdateRecommendFriend);
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_GetSearchFriendList, UpdateSearchList);

		NetManager.Instance.RequestFriendsList();

		// RefreshUI draws from the data already in PlayerData. Closing the detail card afterwards
		// clears any highlighted row left from an earlier opening and shows the chest again unless
		// sharing is banned.
		RefreshUI();
		ClickedCloseFriendDetail(null);
	}

	public override void OnPanelClose()
	{
		base.OnPanelClose();
		
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_UpdateFriends, UpdateFriends);
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_RequestAddFriendListChanged, EventRequestAddFriendListChanged);

		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_GetRecommendFriend,UpdateRecommendFriend);
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_GetSearchFriendList, UpdateSearchList);
	}

	#endregion
	
	#region Logic
	
	private void RefreshUI()
	{
		// The own header uses the champion config row for the player's Group to pick the cup icon.
		DataChampionConfig dataChampion = TableChampionConfig.Instance.GetData(PlayerData.Instance.Group);
		tName.Find("SP_GroupIcon").GetComponent<UISprite> ().spriteName = dataChampion.grade_cup_icon;
		tName.Find("LB_Name").GetComponent<UILabel>().text = PlayerData.Instance.Name;
		
		tID.Find("LB_Num").GetComponent<UILabel>().text = PlayerData.Instance.ID.ToString();

		Util.SetPlayerIcon(tHead,PlayerData.Instance.Icon,PlayerData.Instance.Headframe_ID,PlayerData.Instance.TopPlayerRank);
		
		UpdateFriends();
		EventRequestAddFriendListChanged();

		// open chest
		Transform tbg = _tFriendChest;
		int cur=0;
		int max=0;
		int a=0;
		// Fills cur and max, the invite count toward the next chest and its threshold; a negative
		// max hides the progress and share controls.
		TableFriendsInvateChest.Instance.RefCurrentValueAndThreshold(PlayerData.Instance.InvateOthersCounts, ref cur, ref max, ref a);

		if (max < 0) {
			tbg.Find ("FR_Value").gameObject.SetActive (false);
			tbg.Find ("BT_Share").gameObject.SetActive (false);
		} else {
			tbg.Find("FR_Value/LB_Num").GetComponent<UILabel>().text = cur+"/"+max;
			// The bar width scales linearly to 170 at full progress, for example cur 3 and max 10
			// gives v 0.3 and a width of 51.
			float v = (float)cur/(float)max;
			tbg.Find("FR_Value/FR_Bar/SP_Value").GetComponent<UISprite>().width = (int)(170f*v);

			Transform tBtInfo = tbg.Find ("BT_Info");
			UIEventListener.Get(tBtInfo.gameObject).onClick = g => {
				SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips> ().OpenChestDetailInvateFriends (true, 3);
			};
			Transform tBtShare = tbg.Find ("BT_Share");
			// When GIF sharing is banned the whole chest frame is hidden, not just the share
			// button; ClickedCloseFriendDetail keeps it hidden for the same flag.
			if (GameDefines.BAN_GIF_SHARE) {
				tbg.gameObject.SetActive (false);
				} else {
			UIEventListener.Get(tBtShare.gameObject).onClick = g => {
				GameRoot.Root.GetComponent<ThirdPlatformSDKManager> ().OpenShareByMegacool (3);
			};
					}
		}

	}
	
	private void UpdateFriends(EventParam param = null)
	{
		// The "no friends" hint and the count label both read server_friends directly, so they
		// reflect the list as it is at the time of the call.
		transform.Find ("an_center/LB_None").gameObject.SetActive (PlayerData.Instance.server_friends.Count == 0);

		tBtAdd.Find("LB_Num").GetComponent<UILabel> ().text = string.Format(Util.GetLanguageStr (440509), PlayerData.Instance.server_friends.Count, GameDefines.MAX_FRIEND_COUNTS);

		//clear
		for (int i = 0; i < tGrid.childCount; i++) {
			tGrid.GetChild(i).gameObject.SetActive(false);
		}
		
		//sorting
		PlayerData.Instance.SortFriend();
		
		List<PlayerData.FriendData> friends = PlayerData.Instance.server_friends;
		tGrid.gameObject.SetActive (friends.Count > 0);
		
		//update
		for (int i = 0; i < friends.Count; i++)
		{
			Transform t = null;
			// Rows are reused by index, and a new one is instantiated from tFriendPerfab only when
			// the grid has fewer children than friends.
			if (tGrid.childCount > i) {
				t = tGrid.GetChild (i);
			}
			if (t == null) {
				GameObject go = (GameObject)GameObject.Instantiate (tFriendPerfab.gameObject);
				go.transform.parent = tGrid;
				t = go.transform;
				t.localScale = Vector3.one;
			}
			
			// The row name carries the friend id; ClickedFriend parses it back, so it must remain
			// a plain integer string.
			t.name = friends [i].id.ToString ();
			t.gameObject.SetActive (true);
			// Rows are placed by hand 90 units apart starting at y 230, for example the fourth
			// friend (i 3) sits at y -40.
			t.localPosition = new Vector3 (5, 230 - i * 90, 0);
			
			t.Find ("SP_GroupIcon/LB_Name").GetComponent<UILabel> ().text = friends [i].name;
			t.Find ("SP_GroupIcon/LB_Name").GetComponent<UILabel> ().color = friends [i].online ? Color.white : Color.gray;

			t.Find ("FR_Score/LB_Win").GetComponent<UILabel> ().text = friends [i].win.ToString();
			t.Find ("FR_Score/LB_Lose").GetComponent<UILabel> ().text = friends [i].lose.ToString();
			// Exactly one status light shows: the normal light for online and idle, the red light
			// for online and fighting, and the offline light otherwise.
			t.Find ("FR_State/SP_Battle_Light").gameObject.SetActive(!friends[i].fighting && friends [i].online);
			t.Find ("FR_State/SP_Battle_Light_red").gameObject.SetActive(friends[i].fighting && friends [i].online);
			t.Find ("FR_State/SP_Offline_Light").gameObject.SetActive(!friends[i].online);

			int deltaSecond = (int)Util.GetDeltaTime(friends[i].LastOnlineTimeData);
			t.Find ("FR_State/SP_Offline_Light/LB_Lastonline").GetComponent<UILabel>().text = Util.GetTime04(deltaSecond);
			// The last-online text is shown only for offline friends whose elapsed time is under
			// 345600 seconds.
			t.Find ("FR_State/SP_Offline_Light/LB_Lastonline").gameObject.SetActive(deltaSecond < 345600 && !friends [i].online);

			t.Find ("SP_GroupIcon").GetComponent<UISprite>().spriteName = TableChampionConfig.Instance.GetData(friends[i].ChampionshipGradeID).grade_cup_icon;
			t.Find ("FR_Power/LB_Power").GetComponent<UILabel>().text = friends[i].power.ToString();

			// The icon loader gets the grid parent's UIPanel along with the friend id and head
			// transform.
			t.GetComponent<SyncIconItem>().InitIconItem(friends[i].id,t.Find("FR_Head"),tGrid.parent.GetComponent<UIPanel>(),true);
			
			UIEventListener.Get(t.gameObject).onClick = ClickedFriend;
		}
	}
	
	private void OpenAddFriend(GameObject go)
	{
		// activeInHierarchy is false while the popup is hidden, so this guard only ignores a click
		// on the tab that is already selected in the open popup.
		if (go == null || go.transform.Find ("FR_Selected").gameObject.activeInHierarchy) {
			return;
		}

		tAddFriendParent.gameObject.SetActive (true);
		// All four tabs are reset to unselected and all four function frames are hidden before the
		// clicked tab is marked.
		for (int i = 0; i < 4; i++) {
			tAddFriendParent.Find("FR_Buttons").GetChild(i).Find("FR_Selected").gameObject.SetActive(false);
			tAddFriendParent.Find("FR_Buttons").GetChild(i).Find("FR_Unselected").gameObject.SetActive(true);
		
			tAddFriendParent.Find("FR_Functions").GetChild(i).gameObject.SetActive(false);
		}
		go.transform.Find("FR_Selected").gameObject.SetActive(true);
		go.transform.Find("FR_Unselected").gameObject.SetActive(false);
		
		//Add By Search
		if (go.name == "BT_AddBySearch") {
			if(TempRecommendFriendList.Count!=0)
			{
				SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_GetRecommendFriend,
				                                             new Event_GetNewRecommendFriend(){list=TempRecommendFriendList});
			}
			else
			{
				NetManager.Instance.RequestRecommendFriendList();
			}
		} 
		//Add By Requests
		else if (go.name == "BT_Requests") {
			tAddFriendParent.Find("FR_Functions/FR_Request").gameObject.SetActive(true);
			// The empty hint is shown only when there are no requests and the request frame is
			// actually visible, the same rule EventRequestAddFriendListChanged applies.
			tAddFriendParent.Find("FR_Bg/LB_None").gameObject.SetActive(PlayerData.Instance._requestAddFriendList.Count == 0 && tAddFriendParent.Find("FR_Functions/FR_Request").gameObject.activeInHierarchy);
			tAddFriendParent.Find("FR_Bg/LB_None").GetComponent<UILabel>().text=Util.GetLanguageStr(440560);
		}
	}

	private void OnClickBindFacebook(GameObject go)
	{
		// Asks Facebook for three read permissions. After a successful login, the non-empty user
		// id of the current access token is sent to the server for binding.
		List<string> permissions = new List<string> (){ "public_profile", "email","user_friends"};

		FB.LogInWithReadPermissions (permissions, delegate(ILoginResult result) {

			if(FB.IsLoggedIn) {
	            var aToken = AccessToken.CurrentAccessToken;
				Debug.LogError("Facebook userid:"+aToken.UserId);
	            if(!string.IsNullOrEmpty(aToken.UserId))
				{
					NetManager.Instance.RequestBindFBOrTwitter(aToken.UserId,Platform.FACEBOOK);
				}
        	}
		});
	}
	
	/// <summary>
	/// Rebuilds the incoming-request rows from PlayerData._requestAddFriendList and updates the red
	/// dots on the main add button and on the requests tab.
	/// </summary>
	private void EventRequestAddFriendListChanged(EventParam p = null)
	{
		// add by search mark reddot
		tBtAdd.Find("red_notice_obj").gameObject.SetActive(PlayerData.Instance._requestAddFriendList.Count > 0);
		
		// add by request notifier
		tAddFriendParent.Find("FR_Bg/LB_None").gameObject.SetActive(PlayerData.Instance._requestAddFriendList.Count == 0 && tAddFriendParent.Find("FR_Functions/FR_Request").gameObject.activeInHierarchy);
		tAddFriendParent.Find("FR_Bg/LB_None").GetComponent<UILabel>().text=Util.GetLanguageStr(440560);
		tAddFriendParent.Find("FR_Buttons/BT_Requests/red_notice_obj").gameObject.SetActive(PlayerData.Instance._requestAddFriendList.Count > 0);
		
		//do update
		Transform father = tRequestAddFriendPrefab.parent;
		for(int i=0;i<PlayerData.Instance._requestAddFriendList.Count;i++)
		{
			Transform t=null;
			if(father.childCount>i)
			{
				t=father.GetChild(i);
			}
			else
			{
				t=((GameObject)GameObject.Instantiate(tRequestAddFriendPrefab.gameObject)).transform;
				t.SetParent(father);
				t.localScale=Vector3.one;
			}
			
			// Rows sit 85 units apart from y 135, for example the third request (i 2) is at y -35.
			t.transform.localPosition=new Vector3(0,135-85*i,0);
			t.gameObject.SetActive(true);
			
			// The Yes and No handlers below read the id back from this row name through
			// o.transform.parent, so the buttons must stay direct children of the row.
			t.name=PlayerData.Instance._requestAddFriendList[i].id.ToString();
			
			t.Find("FR_From").gameObject.SetActive(false);
			Util.SetPlayerIcon(t.Find("FR_Head"), PlayerData.Instance._requestAddFriendList[i].icon, 1000, (int)(0));
			
			t.Find("FR_State/SP_Battle_Light").gameObject.SetActive(PlayerData.Instance._requestAddFriendList[i].isOnline>0);
			t.Find("FR_State/SP_Offline_Light").gameObject.SetActive(PlayerData.Instance._requestAddFriendList[i].isOnline==0);
			
			//info
			t.Find("SP_GroupIcon").GetComponent<UISprite>().spriteName=TableChampionConfig.Instance.GetData(PlayerData.Instance._requestAddFriendList[i].championshipGradeID).grade_cup_icon;
			t.Find("SP_GroupIcon/LB_Name").GetComponent<UILabel>().text=PlayerData.Instance._requestAddFriendList[i].name;
			t.Find("FR_Power/LB_Power").GetComponent<UILabel>().text=PlayerData.Instance._requestAddFriendList[i].power.ToString();
			
			t.Find("LB_Detail").GetComponent<UILabel>().text=GetRequestAddFriendDetailStr(PlayerData.Instance._requestAddFriendList[i]);
			
			// Accepting both adds the friend and asks for the request list to be updated;
			// declining only asks for the update.
			UIEventListener.Get(t.Find("BT_Yes").gameObject).onClick=o=>{
				int id=int.Parse(o.transform.parent.name);
				
				NetManager.Instance.AddFriend(id);
				NetManager.Instance.RequestUpdateAddFriendList(id);
			};
			
			UIEventListener.Get(t.Find("BT_No").gameObject).onClick=o=>{
				int id=int.Parse(o.transform.parent.name);
				NetManager.Instance.RequestUpdateAddFriendList(id);
			};
		}
		
		// Hides any pooled row past the current request count.
		for(int i=PlayerData.Instance._requestAddFriendList.Count;i<father.childCount;i++)
		{
			father.GetChild(i).gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Chooses the note under a request row by addType: 1 and 2 give fixed strings, 3 describes the
	/// match the two players played, and any other value falls back to string 440580.
	/// </summary>
	private string GetRequestAddFriendDetailStr(RoleInfo info)
	{
		if(info.addType==1)
		{
			//is your facebook friend
			return Util.GetLanguageStr(440625);
		}
		else if(info.addType==2)
		{
			//is your twitter friend
			return Util.GetLanguageStr(440626);
		}
		else if(info.addType==3)
		{
			//match battle time
			int battle_type_id=20167;//for rank
			// Game types not listed keep the initial value 20167.
			switch((GameType)info.battleType)
			{
			case GameType.Rank:
				battle_type_id=20167;
				break;
			case GameType.Arcade:
				//arcade mode
				battle_type_id=602;
				break;
			case GameType.FairBattle:
				//公平赛
				battle_type_id=20333;
				break;
			case GameType.Duel:
				battle_type_id=20334;
				break;
			case GameType.Relex:
				battle_type_id=20335;
				break;
			case GameType.FriendBattle:
				battle_type_id=20332;
				break;
			}
			
			string battleType=Util.GetLanguageStr(battle_type_id);
			// Elapsed ticks since the match are divided by GameDefines._tick_to_sec to give whole
			// seconds for Util.GetTime04.
			string battleTime=Util.GetTime04((int)((Util.GetCurrentDateTime().Ticks-info.timeDate)/GameDefines._tick_to_sec));
			
			if(info.bwin==0)
			{
				//you won
				return string.Format(Util.GetLanguageStr(440627),battleType,battleTime);
			}
			else
			{
				//you lost
				return string.Format(Util.GetLanguageStr(440628),battleType,battleTime);
			}
		}
		
		return Util.GetLanguageStr(440580);
	}
	
	/// <summary>
	/// SP_Selected child of the currently highlighted friend row, or null when none is highlighted.
	/// </summary>
	Transform lastSelect;
	
	/// <summary>
	/// Removes the row highlight, hides the detail card and shows the chest again, unless GIF
	/// sharing is banned.
	/// </summary>
	private void ClickedCloseFriendDetail(GameObject go)
	{
		if (lastSelect != null) {
			lastSelect.gameObject.SetActive(false);
			lastSelect = null;
		}
		tFriendDetail.gameObject.SetActive (false);
		//open chest
		if (!GameDefines.BAN_GIF_SHARE) {
			_tFriendChest.gameObject.SetActive (true);
				}
	}
	
	/// <summary>
	/// The highlight and practice button change at once, but the card stays hidden until the detail
	/// reply runs the callback. The fields and labels are filled there only if the id is still in
	/// server_friends; otherwise they keep their previous values.
	/// </summary>
	private void ClickedFriend(GameObject go)
	{
		//close chest
		_tFriendChest.gameObject.SetActive (false);


		// go is the row, whose name UpdateFriends set to the friend id.
		int id = int.Parse (go.name);
		if (lastSelect != null) {
			lastSelect.gameObject.SetActive(false);
		}
		go.transform.Find("SP_Selected").gameObject.SetActive (true);
		lastSelect = go.transform.Find ("SP_Selected");
		tFriendDetail.Find ("BT_Practice").gameObject.SetActive (true);
		tFriendDetail.Find ("BT_CantPractice").gameObject.SetActive (false);
		
		NetManager.Instance.RequestFriendDetail(id,action=>{
			
			tFriendDetail.gameObject.SetActive (true);
			
			PlayerData.FriendData data = PlayerData.Instance.server_friends.Find (f => f.id == id);
			if (data != null) {
				//　cache selected info
				{
					// selected friend id
					_cur_select_friend_id = id;
					_cur_select_friend_level = data.level;
					_cur_select_friend_name = data.name;
				}

				tFriendDetail.Find ("FR_Infomation/FR_FriendBattle/LB_Win").GetComponent<UILabel> ().text = data.win.ToString ();
				tFriendDetail.Find ("FR_Infomation/FR_FriendBattle/LB_Lose").GetComponent<UILabel> ().text = data.lose.ToString ();
				tFriendDetail.Find ("FR_Infomation/LB_Level").GetComponent<UILabel> ().text = data.level.ToString ();
				
				Util.SetPlayerIcon (tFriendDetail.Find ("FR_Infomation/FR_Head"), data.Icon, data.headframeID, data.top_player_rank);
				
				tFriendDetail.Find ("FR_Infomation/LB_Name").GetComponent<UILabel> ().text = data.name;
				
				DataChampionConfig championData = TableChampionConfig.Instance.GetData (data.ChampionshipGradeID);
				tFriendDetail.Find ("FR_Infomation/FR_Group/LB_Group").GetComponent<UILabel> ().text = Util.GetLanguageStr(championData.grade_name_id);
				tFriendDetail.Find ("FR_Infomation/FR_Group/SP_GroupIcon").GetComponent<UISprite> ().spriteName = championData.grade_cup_icon;
				tFriendDetail.Find ("FR_Infomation/FR_Power/LB_Power").GetComponent<UILabel> ().text = data.power.ToString ();
				
				// The fighting and online flags are copied here so ClickedPracticeWithFriend can
				// refuse without another request.
				_selected_player_isfighting = data.fighting;
				_selected_player_isOnline=data.online;

				//update give money button
				bool can_give_money = PlayerData.Instance.CanGiveMoneyToPlayerToday(_cur_select_friend_id);
				tFriendDetail.Find("BT_Gift/FR_Unfinish").gameObject.SetActive(can_give_money);
				tFriendDetail.Find("BT_Gift/FR_Finish").gameObject.SetActive(!can_give_money);
			}
		});

	}
	
	public void ClickedGiveFreeMoney(GameObject go)
	{
		// The gift is sent only if PlayerData still allows one to this id today. The button flips
		// to its finished state right away without waiting for a server reply.
		if (PlayerData.Instance.CanGiveMoneyToPlayerToday(_cur_select_friend_id)) {

			NetManager.Instance.RequestUploadLog("Point07_Gift_toFriend");
			SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.Friend_SendGift.ToString(),null);

			NetManager.Instance.RequestGiveFreeMoney(_cur_select_friend_id);

			bool can_give_money = false; // since we send money, mark the row false(disabled row)
			tFriendDetail.Find("BT_Gift/FR_Unfinish").gameObject.SetActive(can_give_money);
			tFriendDetail.Find("BT_Gift/FR_Finish").gameObject.SetActive(!can_give_money);

		} else {
			FloatWord.text = Util.GetLanguageStr (677);
		}
	}
	
	public void ClickedDeleteFriend(GameObject go)
	{
		// The confirm text takes the cached friend name, and the delete request uses the cached id
		// at the moment the player confirms.
		Util.ShowMessageYesNo(TipType.OkayAndCancel, string.Format(Util.GetLanguageStr(20041), _cur_select_friend_name), null, () => {
			NetManager.Instance.RequestDeleteFriend (_cur_select_friend_id);
		});
	}
	
	void OnClickPrivateTalk(GameObject go)
	{
		// For a normal player, the chat opens only if the server reply's isSuccess is above 0. The
		// NPC friend skips the request and opens the chat at once. Each path logs its own
		// analytics point.
		if (_cur_select_friend_id != GameDefines.NPC_FRIEND_ID) {
			// The second argument is 1 when the id is currently a friend and 0 otherwise.
			NetManager.Instance.RequestPrivateTalk (_cur_select_friend_id,PlayerData.Instance.IsFriend(_cur_select_friend_id)?1:0,callback=>{
				bool isSuccess=callback.Get<int>("isSuccess")>0;
				
				if(isSuccess)
				{				
					SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().OnClickAt (_cur_select_friend_id, _cur_select_friend_name);
				}
				else
				{
					FloatWord.text=Util.GetLanguageStr(20275);
				}
			});
			
			SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.Friend_Msg_Open_Player.ToString(),null);
		 }
		else 
		{
			SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().OnClickAt (_cur_select_friend_id, _cur_select_friend_name);
			SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.Friend_Msg_Open_NPC.ToString(),null);
		}
	}
	
	private void ClickedDetail(GameObject go)
	{
		if(_cur_select_friend_id>0)
			NetManager.Instance.RequestWatchOtherPlayerInfo (_cur_select_friend_id, string.Empty);
	}
	
	private void ClickedPracticeWithFriend(GameObject go)
	{
		// practising with the NPC friend only shows a hint
		if (_cur_select_friend_id == GameDefines.NPC_FRIEND_ID) {
			FloatWord.text = Util.GetLanguageStr(20344);
			return;
		}

		// The checks run in order NPC, offline, then fighting, and the first one that matches
		// shows its message and stops.
		if (_selected_player_isOnline == false) {
			FloatWord.text=Util.GetLanguageStr(20065);
			return;
		}
		if (_selected_player_isfighting) {
			FloatWord.text=Util.GetLanguageStr(20025);
			return;
		}

		// The friend battle panel is pushed with the cached id and level and isFriend set to true.
		SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_FriendBattle, new UIOpenFriendBattle(){curSelectFriendID=_cur_select_friend_id,isFriend=true,curSelectFriendLevel=_cur_select_friend_level});
	}

	/// <summary>
	/// Fills the first five slots under the recommend prefab's parent, so both info.list and that
	/// parent must have at least five entries. Slot 5 is then hidden and slot 6 shown. The list is
	/// also cached for OpenAddFriend.
	/// </summary>
	void UpdateRecommendFriend(EventParam param)
	{
		Event_GetNewRecommendFriend info=param as Event_GetNewRecommendFriend;
	
		TempRecommendFriendList=info.list;
		
		_tRecommendFriendPrefab.parent.parent.gameObject.SetActive(true);
		tAddFriendParent.Find("FR_Bg/LB_None").gameObject.SetActive(false);
		for(int i=0;i<5;i++)
		{
			GameObject go=null;
			go= _tRecommendFriendPrefab.parent.GetChild(i).gameObject;

			Util.SetPlayerIcon(go.transform.Find("FR_Head"),
			                   info.list[i].icon,
			                   1000,0);

			go.transform.Find("SP_GroupIcon/LB_Name").GetComponent<UILabel>().text=info.list[i].name;
			
			
			// The slot name carries the player id that the watch and send handlers parse back.
			go.name=info.list[i].id.ToString();

			go.transform.Find("BT_Send/FR_Send").gameObject.SetActive(true);
			go.transform.Find("BT_Send/FR_Finish").gameObject.SetActive(false);
			
			go.gameObject.SetActive(true);

			DataChampionConfig data=TableChampionConfig.Instance.GetData(info.list[i].championshipGradeID);
			
			// support random power if this player is in random power dictionaries
			int pw=info.list[i].power;
			// A power of 0 is replaced by a generated value computed once per id. For grade 10,
			// 10^1.2 is about 15.85, times 60 is about 951; subtracting a random 300 gives 651,
			// and a factor of 1.0 leaves 651. For grade 1 the result goes negative and is raised
			// to the floor of 110.
			if(pw==0)
			{
				if(idPowerDic.ContainsKey(info.list[i].id))
				{
					pw=idPowerDic[info.list[i].id];
				}
				else
				{
					pw=Mathf.Max(110,(int)((Mathf.Pow(info.list[i].championshipGradeID, 1.2f)*60-Util.RandomRange(200,400))*(Util.RandomRange(80,120)/100f)) );
					idPowerDic.Add(info.list[i].id,pw );
				}
			}
			
			go.transform.Find("FR_Power/LB_Power").GetComponent<UILabel>().text=pw.ToString();
			go.transform.Find("SP_GroupIcon").GetComponent<UISprite>().spriteName=data.grade_cup_icon;
			
			go.transform.Find("FR_State/SP_Battle_Light").gameObject.SetActive(info.list[i].isOnline>0);
			go.transform.Find("FR_State/SP_Offline_Light").gameObject.SetActive(info.list[i].isOnline==0);
			
			// watch detail
			UIEventListener.Get(go.transform.Find("SP_Bg").gameObject).onClick=o=>{
				NetManager.Instance.RequestWatchOtherPlayerInfo(int.Parse(o.transform.parent.name), string.Empty);
			};
			
			// The send button works only while FR_Send is visible. It flips to FR_Finish before
			// sending, so repeated clicks send one request. Recommended players are added with
			// type 2.
			UIEventListener.Get(go.transform.Find("BT_Send").gameObject).onClick=o=>{
				
				if(o.transform.Find("FR_Send").gameObject.activeInHierarchy)
				{
					o.transform.Find("FR_Send").gameObject.SetActive(false);
					o.transform.Find("FR_Finish").gameObject.SetActive(true);
					NetManager.Instance.RequestAddFriend(o.transform.parent.name, 2);
				}
			};
		}

		_tRecommendFriendPrefab.parent.GetChild (5).gameObject.SetActive (false);
		_tRecommendFriendPrefab.parent.GetChild (6).gameObject.SetActive (true);
	}

	/// <summary>
	/// Same slot filling as UpdateRecommendFriend, but sized to info.list.Count; slots from Count
	/// up to index 6 are hidden, so the parent needs seven children. An empty result shows the
	/// not-found hint. The search list is not cached.
	/// </summary>
	public void UpdateSearchList(EventParam param)
	{
		Event_GetNewRecommendFriend info = param as Event_GetNewRecommendFriend;
		
		_tRecommendFriendPrefab.parent.parent.gameObject.SetActive(true);
		tAddFriendParent.Find("FR_Bg/LB_None").gameObject.SetActive(info.list.Count == 0);
		tAddFriendParent.Find("FR_Bg/LB_None").GetComponent<UILabel>().text=Util.GetLanguageStr(440578);
		for(int i=0;i<info.list.Count;i++)
		{
			GameObject go=null;
			go= _tRecommendFriendPrefab.parent.GetChild(i).gameObject;
			
			Util.SetPlayerIcon(go.transform.Find("FR_Head"),
				info.list[i].icon,
				1000,0);

			go.transform.Find("SP_GroupIcon/LB_Name").GetComponent<UILabel>().text=info.list[i].name;
			
			go.name=info.list[i].id.ToString();
			
			go.transform.Find("BT_Send/FR_Send").gameObject.SetActive(true);
			go.transform.Find("BT_Send/FR_Finish").gameObject.SetActive(false);
			
			go.gameObject.SetActive(true);
			
			DataChampionConfig data=TableChampionConfig.Instance.GetData(info.list[i].championshipGradeID);
			
			// support random power if this player is in random power dictionaries
			int pw=info.list[i].power;
			// Shares idPowerDic with the recommend list, so a player seen in both shows the same
			// generated power.
			if(pw==0)
			{
				if(idPowerDic.ContainsKey(info.list[i].id))
				{
					pw=idPowerDic[info.list[i].id];
				}
				else
				{
					pw=Mathf.Max(110,(int)((Mathf.Pow(info.list[i].championshipGradeID, 1.2f)*60-Util.RandomRange(200,400))*(Util.RandomRange(80,120)/100f)) );
					idPowerDic.Add(info.list[i].id,pw );
				}
			}
			
			go.transform.Find("FR_Power/LB_Power").GetComponent<UILabel>().text=pw.ToString();
			go.transform.Find("SP_GroupIcon").GetComponent<UISprite>().spriteName=data.grade_cup_icon;
			
			go.transform.Find("FR_State/SP_Battle_Light").gameObject.SetActive(info.list[i].isOnline>0);
			go.transform.Find("FR_State/SP_Offline_Light").gameObject.SetActive(info.list[i].isOnline==0);
			
			// watch detail
			UIEventListener.Get(go.transform.Find("SP_Bg").gameObject).onClick=o=>{
				NetManager.Instance.RequestWatchOtherPlayerInfo(int.Parse(o.transform.parent.name), string.Empty);
			};
			
			// Search results are added with type 1, with the same one-shot guard as the recommend
			// list.
			UIEventListener.Get(go.transform.Find("BT_Send").gameObject).onClick=o=>{
				
				if(o.transform.Find("FR_Send").gameObject.activeInHierarchy)
				{
					o.transform.Find("FR_Send").gameObject.SetActive(false);
					o.transform.Find("FR_Finish").gameObject.SetActive(true);
					NetManager.Instance.RequestAddFriend(o.transform.parent.name, 1);
				}
			};
		}
		
		for(int i=info.list.Count;i<7;i++)
		{
			_tRecommendFriendPrefab.parent.GetChild(i).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Sends whatever text is in the sibling LB_Name input, even an empty string, then clears the
	/// input.
	/// </summary>
	public void ClickedAddFriend(GameObject go)
	{
		string str=go.transform.parent.Find("LB_Name").GetComponent<UIInput>().value;
		NetManager.Instance.RequestSearchFriendList(str);

		go.transform.parent.Find("LB_Name").GetComponent<UIInput>().value=string.Empty;
	}

	/// <summary>
	/// Escape closes the topmost overlay first: the add-friend popup, then the tip panel's referral
	/// frame, then the detail card. Only when none is open does it fall through to the base
	/// behaviour.
	/// </summary>
	public override void OnEscapeClickedTopPanelCallBack ()
	{
		GameObject tTipPanel = SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips> ().transform.Find ("AN_CENTER/FR_CommonReferfriends").gameObject ;
		if (tAddFriendParent.gameObject.activeInHierarchy) {
			tAddFriendParent.gameObject.SetActive(false);
			return;
		} else if ( tTipPanel.activeInHierarchy) {
			tTipPanel.SetActive (false);
			return;
		} else if ( tFriendDetail.gameObject.activeInHierarchy) {
			ClickedCloseFriendDetail (null);
			return;
		}
		base.OnEscapeClickedTopPanelCallBack ();
	}

	#endregion
}
