/*
 * Shows the captured screenshots as an album the player can page through and share. Opening the
 * panel starts save_pics, which shows a printing indicator for half a second, saves a picture
 * locally, loads every screenshot as a page, shows the first one and sets the share-reward text.
 * Pages are 1-based and wrap at both ends. On each turn pic1 slides in with the new page while
 * pic2 shows the previous page and slides out, so both rely on cur_photo_page and last_photo_page.
 * Sharing hides the buttons around the screen capture and refreshes the reward text once the
 * server confirms.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class UI_ChoosePhoto : UIBasicPanel
{
	public Transform bt_Exit;

	public Transform bt_Share;
    public Transform bt_Next;
    public Transform bt_Prev;
	public Transform pic1;
    public Transform pic2;
    public Transform t_printing;
    private TweenPosition t1;
    private TweenPosition t2;
    private TweenScale s1;
    private TweenScale s2;

    /// <summary>
    /// Screenshots in page order; page n is texs[n - 1].
    /// </summary>
    List<ResourceManager.CapturedTexture> texs;
    int cur_photo_page = 1;
    int max_photo_page = 1;
    /// <summary>
    /// The page shown before the latest turn, which pic2 displays while it animates away.
    /// </summary>
    int last_photo_page = 1;

	public UI_ChoosePhoto()
	{
		_resID = EUIResID.UIID_ChoosePhoto;
	}

    void NextPage(GameObject go)
    {
        // Saved before the index changes so UpdatePage can put the outgoing image on pic2. With 3
        // pages, pressing next on page 3 sets last to 3 and wraps cur to 1.
        last_photo_page = cur_photo_page;
        TweenSweepLeft();
        if (cur_photo_page < max_photo_page)
        {
            cur_photo_page++;
            UpdatePage();
        }
        else if (cur_photo_page == max_photo_page)
        {
            cur_photo_page = 1;
            UpdatePage();
        }
    }

    void PrevPage(GameObject go)
    {
        // Mirrors NextPage, so pressing prev on page 1 wraps cur to max_photo_page.
        last_photo_page = cur_photo_page;
        TweenSweepRight();
        if (cur_photo_page > 1)
        {
            cur_photo_page--;
            UpdatePage();
        }
        else if (cur_photo_page == 1)
        {
            cur_photo_page = max_photo_page;
            UpdatePage();
        }
    }

	void Exit(GameObject go)
	{
        Close();
    }

	void Share(GameObject go)
	{
        NetManager.Instance.RequestUploadLog("Point07_Share_Battle");
        SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.Battle_End_Click_JingCai_Share.ToString(), null);
        // The first callback hides every button and the second shows all of them again except
        // Share. Share comes back only inside the reply to SharePicSuccess, which also refreshes
        // the reward text.
        GameRoot.Root.GetComponent<ThirdPlatformSDKManager>().ShardScreenPng("shared_pic",
        () =>
        {
            bt_Exit.gameObject.SetActive(false);
            bt_Share.gameObject.SetActive(false);
            bt_Next.gameObject.SetActive(false);
            bt_Prev.gameObject.SetActive(false);
        },
        () =>
        {
            bt_Exit.gameObject.SetActive(true);
            bt_Next.gameObject.SetActive(true);
            bt_Prev.gameObject.SetActive(true);
        },
        () =>
         {
            NetManager.Instance.SharePicSuccess(1,(cb) =>
            {
                bt_Share.gameObject.SetActive(true);
                UpdateShareDetails();
            });
         }
        );
	}
    #region »¬¶¯Ê±´¦Àí
    /// <summary>
    /// ,,画册页面左移页面移位效果
    /// </summary>
    void TweenSweepLeft()
    {
        // pic1 moves in from 1200 units right while growing from zero, and pic2 leaves to the left
        // while shrinking to zero, both over 0.3 s. Each tween is reset first, so a turn made
        // mid-animation restarts from its from value.
        t1.ResetToBeginning();
        t1.from = Vector3.right * 1200;
        t1.to = Vector3.zero;
        t1.duration = 0.3f;
        t1.PlayForward();
        s1.ResetToBeginning();
        s1.from = Vector3.zero;
        s1.to = Vector3.one;
        s1.duration = 0.3f;
        s1.PlayForward();

        t2.ResetToBeginning();
        t2.from = Vector3.zero;
        t2.to = Vector3.left * 1200;
        t2.duration = 0.3f;
        t2.PlayForward();
        s2.ResetToBeginning();
        s2.from = Vector3.one;
        s2.to = Vector3.zero;
        s2.duration = 0.3f;
        s2.PlayForward();
    }

    /// <summary>
    /// 画册页面右移页面移位效果
    /// </summary>
    void TweenSweepRight()
    {
        // Same as TweenSweepLeft with the directions swapped: pic1 enters from the left and pic2
        // exits to the right.
        t1.ResetToBeginning();
        t1.from = Vector3.left * 1200;
        t1.to = Vector3.zero;
        t1.duration = 0.3f;
        t1.PlayForward();
        s1.ResetToBeginning();
        s1.from = Vector3.zero;
        s1.to = Vector3.one;
        s1.duration = 0.3f;
        s1.PlayForward();

        t2.ResetToBeginning();
        t2.from = Vector3.zero;
        t2.to = Vector3.right * 1200;
        t2.duration = 0.3f;
        t2.PlayForward();
        s2.ResetToBeginning();
        s2.from = Vector3.one;
        s2.to = Vector3.zero;
        s2.duration = 0.3f;
        s2.PlayForward();
    }

    #endregion

    /// <summary>
    /// 如果只有一页截图，那么两个按钮都不显示
    /// </summary>
    void UpdateLeftRightButtons()
    {
        // This only hides the buttons; with two or more pages they keep the state InitPages gave
        // them.
        if (max_photo_page == 1)
        {
            bt_Prev.gameObject.SetActive(false);
            bt_Next.gameObject.SetActive(false);
        }
    }

    void EncodeQR()
    {
    }

    void UpdateShareDetails()
    {
        string shareText = Util.GetLanguageStr(20165);

		//分享的次数
		int shareTimeA = 1;
		int shareTimeB = 5;
		int shareTimeC = 3;
		int freeGem = 100;
		
		// The row's value holds four comma-separated integers in the order A, B, C and free gems.
		// The defaults above apply when the row is missing, and an unparsable entry becomes 0.
		DataClientConfig table = TableClientConfig.Instance.GetData(11010);
	
		string[] tmp = table != null ? table.value.Split(',') : null;
		if (table != null)
		{
			int.TryParse(tmp[0], out shareTimeA);
			int.TryParse(tmp[1], out shareTimeB);
			int.TryParse(tmp[2], out shareTimeC);
			int.TryParse(tmp[3], out freeGem);
		}

		// Today's share count falls into one of three bands: below A, A to C inclusive, or above
		// C. With the defaults 1,5,3,100, zero shares formats the text with 5 and sprite "30000",
		// one to three shares use 100 and sprite "10000", and four or more clear both.
		if (PlayerData.Instance._today_share_pic_times < shareTimeA)
		{
			bt_Share.Find("Label_des").GetComponent<UILabel>().text = string.Format(shareText, shareTimeB);
			bt_Share.Find("Sprite").GetComponent<UISprite>().spriteName = "30000";
		}
		else if (PlayerData.Instance._today_share_pic_times >= shareTimeA && PlayerData.Instance._today_share_pic_times <= shareTimeC)
		{
			bt_Share.Find("Label_des").GetComponent<UILabel>().text = string.Format(shareText, freeGem);
			bt_Share.Find("Sprite").GetComponent<UISprite>().spriteName = "10000";
		}
		else
		{
			bt_Share.Find("Label_des").GetComponent<UILabel>().text = string.Empty;
			bt_Share.Find("Sprite").GetComponent<UISprite>().spriteName = string.Empty;
		}

	}

	void InitPages()
    {
        var cam = SystemBasis<UIFactory>.Instance._UICamera;
        // Screenshots are requested at the UI camera's pixel size.
        texs = SystemBasis<ResourceManager>.Instance.GetAllScreenShots(cam.pixelWidth, cam.pixelHeight);
        max_photo_page = texs.Count;

        // With no screenshots it returns before UpdatePage, so an empty list is never indexed.
        if (max_photo_page <= 0)
        {
            bt_Share.gameObject.SetActive(false);
            bt_Next.gameObject.SetActive(false);
            bt_Prev.gameObject.SetActive(false);
            return;
        }
        bt_Next.gameObject.SetActive(true);
        bt_Prev.gameObject.SetActive(true);
        // Both indices start at 1, so pic1 and pic2 initially show the same first shot.
        cur_photo_page = 1;
        last_photo_page = 1;
        UpdatePage();
        UpdateLeftRightButtons();
    }
    void UpdatePage()
    {
        var _tex = texs[cur_photo_page -1];
        if (_tex != null)
        {
           
            float ratio = ((float)_tex.tex.width) / ((float)_tex.tex.height);
            // A width-to-height ratio strictly between 1.45 and 1.55 gets height 560 and any other
            // ratio gets 480. For example, 1500x1000 gives 1.5 and 560, while 1920x1080 gives
            // about 1.78 and 480.
            if (ratio < 1.55f && ratio > 1.45f)
            {
                pic1.Find("SP_Photo").GetComponent<UITexture>().height = 560;
            }
            else
            {
                pic1.Find("SP_Photo").GetComponent<UITexture>().height = 480;
            }
            pic1.Find("SP_Photo").GetComponent<UITexture>().mainTexture = _tex.tex;
            pic1.Find("Label_Time").GetComponent<UILabel>().text = _tex._captureTime.ToShortDateString();

        }
        // pic2 is refreshed even when the current texture is null; this index is converted to
        // 0-based here.
        UpdatePageAnather(last_photo_page - 1);
    }
    void UpdatePageAnather(int page)
    {
        // Takes a 0-based index, unlike cur_photo_page.
        var _tex2 = texs[page];
        if (_tex2 != null)
        {
            float ratio = ((float)_tex2.tex.width) / ((float)_tex2.tex.height);
            if (ratio < 1.55f && ratio > 1.45f)
            {
                pic2.Find("SP_Photo").GetComponent<UITexture>().height = 560;
            }
            else
            {
                pic2.Find("SP_Photo").GetComponent<UITexture>().height = 480;
            }

            pic2.Find("SP_Photo").GetComponent<UITexture>().mainTexture = _tex2.tex;
            pic2.Find("Label_Time").GetComponent<UILabel>().text = _tex2._captureTime.ToShortDateString();
        }
    }
   
    public override void Awake()
    {
        base.Awake();
        // Click handlers and the cached tweens must be ready before any paging click reaches
        // TweenSweepLeft or TweenSweepRight.
        UIEventListener.Get(bt_Exit.gameObject).onClick = Exit;
        UIEventListener.Get(bt_Next.gameObject).onClick = NextPage;
        UIEventListener.Get(bt_Prev.gameObject).onClick = PrevPage;
        UIEventListener.Get(bt_Share.gameObject).onClick = Share;

        t1 = pic1.GetComponent<TweenPosition>();
        t2 = pic2.GetComponent<TweenPosition>();
        s1 = pic1.GetComponent<TweenScale>();
        s2 = pic2.GetComponent<TweenScale>();

    }

    // Use this for initialization
    public override void Start()
    {
        base.Start();
    }

    public override void OnPanelOpen(UIPanelOpenParamter param)
    {
        base.OnPanelOpen(param);
		// The share button stays hidden for this opening; OnPanelClose shows it again.
		if (GameDefines.APPLE_AUDIT)
		{
			bt_Share.gameObject.SetActive(false);
		}
		StartCoroutine(save_pics());
    }

    public override void OnPanelClose()
    {
        // Restores the default state, so the next opening starts with Share visible and paging
        // hidden until InitPages decides.
        bt_Share.gameObject.SetActive(true);
        bt_Next.gameObject.SetActive(false);
        bt_Prev.gameObject.SetActive(false);
        base.OnPanelClose();
    }

    IEnumerator save_pics()
    {
        // The indicator covers the half-second wait and the loading, and is hidden only after the
        // album content is activated.
        t_printing.gameObject.SetActive(true);
        yield return new WaitForSeconds(.5f);
        // The picture is saved before InitPages reads the screenshot list.
        Util.SavePictureToLocal();
        InitPages();
        EncodeQR();
        UpdateShareDetails();
        transform.Find("an_center/Fr_ChoosePhoto").gameObject.SetActive(true);
        t_printing.gameObject.SetActive(false);
    }
}
