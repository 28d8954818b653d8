using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The screen stack: makes the UI root, camera and a parent for each EUILevel, holds the panels that
/// are always there (tips, reward, loading, delay), and pushes and pops screens by EUIResID. Screens
/// are ordered by level, then by the order they were pushed; a full-screen one hides every screen
/// under it, and each screen's panels get depths above the screen below.
/// </summary>
public class UIFactory : SystemBasis<UIFactory>
{
    /// <summary>
    /// Depths of one level start at its index times this, so a higher level always draws on top.
    /// </summary>
    public const int LEVEL_DEPTH = 1000;

    public GameObject root;
    public Camera _UICamera;
    public GameObject TipPanel;
    public GameObject RewardPanel;
    public GameObject LoadingPanel;
    public GameObject LoadDelay;
    public GameObject Netdelay;
    public GameObject Floattip;

    private Transform[] _levels;
    private List<StackItem> _stack = new List<StackItem>();

    private class StackItem
    {
        public EUIResID _resID;
        public UIPanelConfig _config;
        public UIBasicPanel _panel;
        public bool _shown;
    }

    /// <summary>
    /// Stands on a panel whose prefab carries no screen class, so it still answers to its id.
    /// </summary>
    private class BlankPanel : UIBasicPanel
    {
        public void SetResID(EUIResID id)
        {
            _resID = id;
        }
    }

    public override void Init()
    {
        if (root != null)
        {
            return;
        }
        root = new GameObject("UIRoot");
        root.layer = LayerMask.NameToLayer("UI");
        root.AddComponent<UIRoot>();
        Object.DontDestroyOnLoad(root);

        GameObject cam = new GameObject("_UICamera");
        cam.layer = root.layer;
        cam.transform.parent = root.transform;
        _UICamera = cam.AddComponent<Camera>();
        _UICamera.orthographic = true;
        _UICamera.orthographicSize = 1f;
        _UICamera.cullingMask = 1 << root.layer;
        cam.AddComponent<UICamera>();

        _levels = new Transform[(int)EUILevel.UIL_End];
        for (int i = 0; i < _levels.Length; i++)
        {
            GameObject level = new GameObject(((EUILevel)i).ToString());
            level.layer = root.layer;
            level.transform.parent = root.transform;
            _levels[i] = level.transform;
        }

        // The root's bottom-left anchor (the tutorial and the battle camera read it).
        GameObject lbPoint = new GameObject("newbee_lb_point");
        lbPoint.transform.parent = root.transform;
        lbPoint.transform.localPosition = new Vector3(-_UICamera.aspect * _UICamera.orthographicSize, -_UICamera.orthographicSize, 0);

        RewardPanel = LoadFixedPanel("UI_Get", "RewardPanel", EUILevel.UIL_Level2, 0, false);
        Floattip = LoadFixedPanel("UI_Floattip", "Floattip", EUILevel.UIL_Level2, 10, false);
        TipPanel = LoadFixedPanel("UI_Tips", "TipPanel", EUILevel.UIL_Level3, 0, true);
        Netdelay = LoadFixedPanel("UI_Netdelay", "Netdelay", EUILevel.UIL_Level3, 100, false);
        LoadDelay = LoadFixedPanel("UI_LoadDelay", "LoadDelay", EUILevel.UIL_Level3, 110, false);
        LoadingPanel = LoadFixedPanel("UI_Loading", "LoadingPanel", EUILevel.UIL_Level3, 200, false);

        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_LoadScene, OnLoadScene, false);
    }

    private GameObject LoadFixedPanel(string res_name, string obj_name, EUILevel level, int depth, bool active)
    {
        GameObject go = SystemBasis<ResourceManager>.Instance.GetResource<GameObject>(res_name, true, ResPath.UIPath);
        if (go == null)
        {
            LogManager.LogError("UIFactory: no panel " + res_name);
            return null;
        }
        go.name = obj_name;
        Attach(go, level);
        UIBasicPanel panel = go.GetComponents<UIBasicPanel>().Length > 0 ? go.GetComponents<UIBasicPanel>()[0] : null;
        if (panel != null)
        {
            panel.DepthSetup((int)level * LEVEL_DEPTH + depth);
        }
        else
        {
            go.GetComponent<UIPanel>().depth = (int)level * LEVEL_DEPTH + depth + 1;
        }
        go.SetActive(active);
        return go;
    }

    private void Attach(GameObject go, EUILevel level)
    {
        go.layer = root.layer;
        go.transform.parent = _levels[(int)level];
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Opens the screen of id on top of its level. A screen that is already open moves to the top and
    /// is opened again with param.
    /// </summary>
    public UIBasicPanel PushGamePanel(EUIResID id, UIPanelOpenParamter param = null)
    {
        if (root == null)
        {
            Init();
        }
        UIPanelConfig config = UIConfig.GetUIConfig(id);
        StackItem item = Find(id);
        if (item != null)
        {
            _stack.Remove(item);
        }
        else
        {
            GameObject go = SystemBasis<ResourceManager>.Instance.GetResource<GameObject>(config._res_name, true, ResPath.UIPath);
            if (go == null)
            {
                LogManager.LogError("UIFactory: no panel " + config._res_name);
                return null;
            }
            go.name = config._res_name;
            Attach(go, config._panel_level);
            UIBasicPanel[] panels = go.GetComponents<UIBasicPanel>();
            UIBasicPanel panel;
            if (panels.Length > 0)
            {
                panel = panels[0];
            }
            else
            {
                BlankPanel blank = go.AddComponent<BlankPanel>();
                blank.SetResID(id);
                panel = blank;
            }
            // Not shown yet: Restack shows it (OnShow), as a screen coming back is shown.
            item = new StackItem { _resID = id, _config = config, _panel = panel, _shown = false };
        }
        _stack.Add(item);
        Restack();
        LogManager.Log("UIFactory: open " + id + " (" + config._res_name + ")");
        PlayOpenAnim(item);
        item._panel.OnPanelOpen(param);
        return item._panel;
    }

    /// <summary>
    /// Closes the screen of id (the id it was pushed with, or its own ResID) and shows again what it
    /// covered; param, when given, goes on to the screen that comes back on top.
    /// </summary>
    public void PopGamePanel(EUIResID id, UIPanelOpenParamter param = null)
    {
        StackItem item = Find(id);
        if (item == null)
        {
            return;
        }
        Close(item);
        Restack();
        UIBasicPanel top = GetTopPanel();
        if (top != null)
        {
            top.OnPanelPrevBack();
            if (param != null)
            {
                top.OnPanelProceed(param);
            }
        }
    }

    /// <summary>
    /// Closes every screen on the stack, as a scene change does.
    /// </summary>
    public void PopAllPanels()
    {
        while (_stack.Count > 0)
        {
            Close(_stack[_stack.Count - 1]);
        }
    }

    private void Close(StackItem item)
    {
        _stack.Remove(item);
        LogManager.Log("UIFactory: close " + item._resID);
        item._panel.OnPanelClose();
        if (item._shown)
        {
            UIBasicPanel.Hide(item._panel);
        }
        Object.Destroy(item._panel.gameObject);
    }

    /// <summary>
    /// The screen drawn on top: the last pushed of the highest level, or null when none is open.
    /// </summary>
    public UIBasicPanel GetTopPanel()
    {
        return _stack.Count > 0 ? _stack[_stack.Count - 1]._panel : null;
    }

    public UIBasicPanel GetUiPanel(EUIResID id)
    {
        StackItem item = Find(id);
        return item != null ? item._panel : null;
    }

    private StackItem Find(EUIResID id)
    {
        for (int i = _stack.Count - 1; i >= 0; i--)
        {
            if (_stack[i]._resID == id || _stack[i]._panel.ResID == id)
            {
                return _stack[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Orders the stack by level (stable, so pushes keep their order inside a level), gives each
    /// screen depths above the one under it, and shows or hides screens by what lies over them.
    /// </summary>
    private void Restack()
    {
        List<StackItem> sorted = new List<StackItem>();
        for (int level = 0; level < (int)EUILevel.UIL_End; level++)
        {
            int depth = level * LEVEL_DEPTH;
            for (int i = 0; i < _stack.Count; i++)
            {
                if ((int)_stack[i]._config._panel_level != level)
                {
                    continue;
                }
                sorted.Add(_stack[i]);
                _stack[i]._panel.DepthSetup(depth);
                UIPanel[] panels = _stack[i]._panel.GetComponentsInChildren<UIPanel>(true);
                for (int k = 0; k < panels.Length; k++)
                {
                    depth = Mathf.Max(depth, panels[k].depth);
                }
                depth = Mathf.Max(depth, _stack[i]._panel.Depth);
            }
        }
        _stack = sorted;

        bool covered = false;
        for (int i = _stack.Count - 1; i >= 0; i--)
        {
            StackItem item = _stack[i];
            if (covered && item._shown)
            {
                item._shown = false;
                UIBasicPanel.Hide(item._panel);
            }
            else if (!covered && !item._shown)
            {
                item._shown = true;
                UIBasicPanel.Show(item._panel);
            }
            if (item._config._area_occupy == EUIArea.UIA_Full)
            {
                covered = true;
            }
        }
    }

    private void PlayOpenAnim(StackItem item)
    {
        UIPanelConfig config = item._config;
        GameObject go = item._panel.gameObject;
        if (config._anim_open_time <= 0 || config._anim_open == EUIAnimOpen.UIAO_None)
        {
            return;
        }
        if (config._anim_open == EUIAnimOpen.UIAO_Custom)
        {
            item._panel.CustomOpenAnim();
        }
        else if (config._anim_open == EUIAnimOpen.UIAO_Popup || config._anim_open == EUIAnimOpen.UIAO_Punch)
        {
            TweenScale scale = go.GetComponents<TweenScale>().Length > 0 ? go.GetComponents<TweenScale>()[0] : go.AddComponent<TweenScale>();
            scale.from = Vector3.one * 0.8f;
            scale.to = Vector3.one;
            scale.duration = config._anim_open_time;
            scale.ResetToBeginning();
            scale.enabled = true;
        }
        else
        {
            TweenAlpha alpha = go.GetComponents<TweenAlpha>().Length > 0 ? go.GetComponents<TweenAlpha>()[0] : go.AddComponent<TweenAlpha>();
            alpha.from = 0;
            alpha.to = 1;
            alpha.duration = config._anim_open_time;
            alpha.ResetToBeginning();
            alpha.enabled = true;
        }
    }

    private void OnLoadScene(EventParam param)
    {
        PopAllPanels();
    }
}
