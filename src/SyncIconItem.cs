/*
 * Loads a player's head icon into an NGUI item, fading it in and caching the result per user ID.
 * InitIconItem rebinds the item to a user and applies a cached icon immediately when one exists.
 * Otherwise it subscribes to the once-per-second tick, which requests the icon once the item is
 * visible in its panel. The server callback stores the icon name, and SetIcon draws it and records
 * it in the static cache shared by every instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class SyncIconItem : MonoBehaviour {
  
    private int _userID = 0;

    private string _icon = "";

    private bool _requested = false;

    /// <summary>
    /// Created in InitIconItem, where it captures the user ID it was made for.
    /// </summary>
    private System.Action<ActionResult> _callback;

    private UIPanel parentPanel = null;
    private Transform _tHead = null;
    private float _alpha = 0.0f;
    private UITexture _tex = null;
    private UISprite _sprite = null;

    /// <summary>
    /// When false, the icon is shown at full alpha at once instead of fading in.
    /// </summary>
    private bool _refreshAlpha = true;

    void SetIcon()
    {
        if ( OkayToSetIcon() )
        {
            object obj = Util.SetPlayerIcon(_tHead, _icon, 1000, 0);
            if( obj is UITexture )
            {
                _tex = obj as UITexture;
                // The alpha starts low here and is then driven by Update, because _alpha is set to
                // 1 below.
                _tex.alpha = 0.1f;
            }
            else if ( obj is UISprite )
            {
                _sprite = obj as UISprite;
                _sprite.alpha = 0.1f;
            }
            _alpha = 1.0f;
            if(_refreshAlpha == false)
            {
                _alpha = 0;
                if(_sprite != null) _sprite.alpha = 1;
                if(_tex != null)    _tex.alpha = 1;
            }

            if ( _dicIcons.ContainsKey(_userID) == false )
            {
                // The first icon recorded for a user stays in the cache. Later icons for that user
                // are not written.
                _dicIcons.Add(_userID, _icon);
            }
        }
    }

    /// <summary>
    /// The cache is static, so it is shared by every SyncIconItem and lasts for the life of the
    /// process.
    /// </summary>
    static Dictionary<int, string> _dicIcons = new Dictionary<int, string>();

    void RequestIcon()
    {
        if ( OkayToRequestIcon() )
        {
            NetManager.Instance.RequestSyncUserIcon(_userID, _callback);
        }
    }

    /// <summary>
    /// Every field is reset because the same item can be rebound to a different user.
    /// </summary>
    public void InitIconItem(int user_id, Transform tHead , UIPanel parentScrollView = null, bool refreshAlpha = true)
    {
        _tex = null;
        _sprite = null;
        _alpha = 0.0f;
        _tHead = tHead;
        _userID = user_id;
        _requested = false;
        _icon = "";
        _refreshAlpha = refreshAlpha;

		// Clears the head with an empty icon name so that the previous user's icon is not left
		// showing.
		Util.SetPlayerIcon(_tHead, "", 1000, 0);

        // On a cache hit the icon is drawn at once, and the method returns before the panel is
        // stored or the tick is subscribed.
        if ( ContainsIcon() ) return;
        parentPanel = parentScrollView;

        // If the item has been rebound to another user before the response arrives, the comparison
        // fails and the stale result is dropped.
        _callback = result => { if (user_id == _userID) CallBack(result); };
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_SecondTicking,UpdateTicking);
	}

	void OnDestroy()
	{
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_SecondTicking,UpdateTicking);
	}

	private void UpdateTicking(EventParam param)
	{
		// At most one request is made per InitIconItem. The flag is set even when
		// OkayToRequestIcon refuses the request.
		if(_requested)
			return;

		if(parentPanel != null)
		{
			// Inside a scroll view, the request waits until the item's world position is visible
			// in the panel.
			if(parentPanel.IsVisible(this.transform.position))
			{
				RequestIcon();
				_requested = true;
			}
		}
		else
		{
			RequestIcon();
			_requested = true;
		}
	}

    void Update()
    {
        if ( _alpha > 0 )
        {
            // The fade runs at twice the frame time per second, so it lasts half a second. For
            // example, after 0.25 s _alpha is 0.5 and the drawn alpha is 0.5.
            _alpha -= Time.deltaTime * 2.0f;
            if ( _alpha <= 0.0f ) _alpha = 0.0f;
            if ( _tex != null ) 
            {
                _tex.alpha = 1.0f - _alpha;
                if (_tex.enabled == false)
                {
                    _tex.enabled = true;
                }
            }
            if ( _sprite != null )
            {
                _sprite.alpha = 1.0f - _alpha;
                if (_sprite.enabled == false)
                {
                    _sprite.enabled = true;
                }
            }
        }
    }

    void CallBack(ActionResult result)
    {
        // The icon name is read from the "str_icon" entry of the result. If it is empty, SetIcon
        // does nothing.
        _icon = result.Get<string>("str_icon");
        SetIcon();
    }

    private bool OkayToRequestIcon()
    {
        // User IDs of zero or below are never requested, and neither are users whose icon is
        // already known.
        return ( _userID > 0 && _icon == "" && _callback != null );
    }

    private bool OkayToSetIcon()
    {
        return ( _icon.Length > 0 && _tHead != null );
    }

    private bool ContainsIcon()
    {
        // Only a non-empty cached name counts as a hit.
        if ( _dicIcons.ContainsKey(_userID) && _dicIcons[_userID].Length > 0 )
        {
            _icon = _dicIcons[_userID];
            SetIcon();
            return true;
        }
        return false;
    }

}
