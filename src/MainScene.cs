/*
 * Opens the main menu scene and can jump straight to a requested panel. EnterScene either waits
 * for a festival download callback or goes on at once into MainSceneResourcesLoadOk. That method
 * pushes the main panel, plays music and opens jump_ui with parameters chosen by its value. It
 * also shows a one-time end-of-season level-up panel, and LeaveScene drops the festival assets.
 */
using UnityEngine;


class MainScene : Scene
{
	public enum CurrentMainFocusOn
	{
		center,
		left,
		right,
	}
	#region INTERFACE
	public MainScene() {
	}
	
	public MainScene(EUIResID ui_enum) {
		jump_ui = ui_enum;
	}
	
	public override string FileName {get {return "MainScene";}}
	public override ESceneType SceneType {get {return ESceneType.ST_Main;}}
	public override bool Ready2Load {get { return true;}}
	public CurrentMainFocusOn CurrentFocusOn;
	public override void EnterScene()
	{
		if (DownloadAssetBundle.USE_ASSET_DATA)
		{
			// On this path the panels open when the download callback is invoked, not directly
			// here.
			GameRoot.Root.GetComponent<DownloadAssetBundle>().StartDownLoadFestival(delegate()
			{
				MainSceneResourcesLoadOk();
			});
		}
		else
		{
			MainSceneResourcesLoadOk();
		}
		
		SystemBasis<UnityIAPHelper>.Instance.Init();
		base.EnterScene();
	}
	
	private void MainSceneResourcesLoadOk()
	{
		SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_Main);
		SystemBasis<AudioManager>.Instance.PlayerBGMClip(AudioFile.Miss_Attack);
		
		//直接跳转至指定菜单
		if (jump_ui != EUIResID.UIID_None) {
			if (jump_ui == EUIResID.UIID_Stages) {
				DataStage dataStage = TableStage.Instance.GetData(GameConfige.stageID);
				 // The chapter falls back to 0 when GameConfige.stageID has no stage row.
				 int chapter = 0;
				if (dataStage != null)
				{
					chapter =  dataStage.chapter;
				}
				SystemBasis<UIFactory>.Instance.PushGamePanel(jump_ui, new OpenStageParam 
																	{chapter_id = chapter}
															);
			}else if(jump_ui == EUIResID.UIID_ShopNew) {
				// GameConfige.stageID is reused here as the item id for the actor shop.
				SystemBasis<UIFactory>.Instance.PushGamePanel(jump_ui, new OpenParamUpgradeShop
																		{type = EShopItemType.actor, item_id = GameConfige.stageID}
															);
			}else if (jump_ui == EUIResID.UIID_ChooseMode) {
				SystemBasis<UIFactory>.Instance.PushGamePanel(jump_ui);
			}else {
				SystemBasis<UIFactory>.Instance.PushGamePanel(jump_ui);
			}
		}
		
		// The score and rank are zeroed after the panel is pushed, so it shows once per nonzero
		// score.
		if (PlayerData.Instance._last_season_score > 0)
 		{
 			LevelUpOpenParam ptr = new LevelUpOpenParam();
 			ptr.showType = 4;
 			ptr.score_last_season = PlayerData.Instance._last_season_score;
 			SystemBasis<UIFactory>.Instance.PushGamePanel (EUIResID.UIID_LevelUp, ptr);
 			PlayerData.Instance._last_season_score = 0;
 			PlayerData.Instance._last_season_rank = 0;
 		}
		
	}
	
	public override void LeaveScene() {
		GameRoot.Root.festivalAtlas = null;
		GameRoot.Root.festivalMat = null;
		GameRoot.Root.festivalTexture = null;
		// The festival references are cleared first, and the bundle is unloaded with true only
		// when one is present.
		if ( GameRoot.Root.GetComponent<DownloadAssetBundle>().bundle != null )
		{
			GameRoot.Root.GetComponent<DownloadAssetBundle>().bundle.Unload( true );
		}
		base.LeaveScene();
	}

	
	public override void Update () {
		SystemBasis<MissionManager>.Instance.Update();
		base.Update();
	}

	public override void LateUpdate ()
	{
		base.LateUpdate();
	}
	#endregion
	
	#region IMPLEMENTATION
	private bool _init_system;
	private EUIResID jump_ui = EUIResID.UIID_None;
	#endregion
}
