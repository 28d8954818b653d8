/*
 * Draws a debug overlay with Unity's immediate-mode GUI. A GM button at the right edge toggles the
 * Juice Box window, which shows version, FPS, VSync and time scale, sends typed GM commands to the
 * server through NetManager and offers shortcut buttons. From there a Memory Box window reports
 * profiler memory figures, and a Trace Log window lists the lines from Util.GetTraceLog. Update
 * feeds the FPS counter each frame, and OnGUI redraws every open window from the show flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class GMBox : MonoBehaviour
{
    /// <summary>
    /// Window IDs passed to GUI.Window and GUI.ModalWindow; the juice box uses 0 by default.
    /// </summary>
    private int _juice_box_wID;
    private int _mem_box_wID = 1;
    private int _build_box_wID = 2;
    private int _trace_box_wID = 3;

    private string GMCommand = string.Empty;

    private bool _show_juice_box;
    private bool _show_tracelog_box;
    private Rect _juice_box_rect;
    private Rect _mem_box_rect;
    private Rect _build_box_rect;

    private string build_info = string.Empty;
    private GameObject _uiRoot;
    private UICamera _ui_camera;
    private LayerMask _ui_camera_mask;

    private bool _show_mem_box;
    private float[] value = new float[6];
    private string version_text = string.Empty;

    bool _60_frame_rate;

    #region fps
    /// <summary>
    /// FPS is counted over windows of this many seconds.
    /// </summary>
    private const float fpsMeasurePeriod = 0.5f;
    private int m_FpsAccumulator = 0;
    private float m_FpsNextPeriod = 0;
    private int m_CurrentFps;
    private int tex_count = 0;
    #endregion

    #region fonts
    bool loadfont = false;

    #endregion

    void Awake()
    {
        // The rects are placed from the screen size once, in Awake. After that they change only
        // through the values the window calls return when a window is dragged.
        float ix = (Screen.width - 280) / 2.0f;
        float iy = (Screen.height - 420) / 2.0f;
        _juice_box_rect = new Rect(ix, iy, 600, 800);
        _mem_box_rect = new Rect(ix - 600, iy, 600, 800);
        _build_box_rect = new Rect(10, 10, Screen.width - 20, Screen.height - 20);
    }

    void Start()
    {
        _uiRoot = GameObject.Find("UIRoot");
        // Requires an active object named UIRoot in the scene when Start runs.
        _ui_camera = _uiRoot.GetComponentInChildren<UICamera>();

        build_info = string.Format("Version: {0}", Application.version);
    }
    void Update()
    {
        UpdateFPS();
    }

    void OnGUI()
    {
        // The font is loaded from Resources on the first OnGUI call and kept in the skin after
        // that.
        if (!loadfont)
        {
            GUI.skin.font = Resources.Load<Font>("C64");
            loadfont = true;
        }

        // GUI.skin.textField is the skin's own style object, so these settings change every text
        // field drawn with the skin. The button style below is a copy and affects only buttons
        // given bts.
        GUIStyle textfildstyle = GUI.skin.textField;
        textfildstyle.fontSize = 30;
        textfildstyle.alignment = TextAnchor.LowerLeft;

        GUIStyle bts = new GUIStyle(GUI.skin.button);
        bts.fontSize = 30;

        // The button is sized from its padded label and placed flush with the right edge, at half
        // the screen height.
        Vector2 size = bts.CalcSize(new GUIContent(" GM "));

        if (GUI.Button(new Rect(Screen.width - size.x, Screen.height / 2, size.x, size.y), "GM", bts))
        {
            _show_juice_box = !_show_juice_box;
        }


        if (_show_juice_box)
        {
            // Storing the returned rect keeps each window where the user dragged it. The modal
            // windows are drawn only while the juice box is open.
            _juice_box_rect = GUI.Window(_juice_box_wID, _juice_box_rect, JuiceBoxWndFunc, "Juice Box");
            if (_show_mem_box)
            {
                _mem_box_rect = GUI.ModalWindow(_mem_box_wID, _mem_box_rect, MemBoxWndFunc, "Memory Box");
            }
            if (_show_tracelog_box)
            {
                _build_box_rect = GUI.ModalWindow(_trace_box_wID, _build_box_rect, TraceWnd, "Trace Log");
            }
        }
    }

    private void JuiceBoxWndFunc(int id)
    {
        //Build Version Info

        GUILayout.BeginHorizontal(GUI.skin.textArea);
        GUILayout.Label(build_info);
        GUILayout.EndHorizontal();
        //FPS
        GUILayout.BeginHorizontal(GUI.skin.textArea);
        GUILayout.Label(string.Format("FPS: {0:N2}", m_CurrentFps, GUILayout.Width(150)));

        GUIStyle sst = new GUIStyle(GUI.skin.button);
        sst.fontSize = 30;

        // Toggles vSyncCount between 1 and 0. Any other value shows OFF and is set to 1 on press.
        if (GUILayout.Button(string.Format("VSync {0}", QualitySettings.vSyncCount == 1 ? "ON" : "OFF"), sst))
        {
            if (QualitySettings.vSyncCount == 1)
            {
                QualitySettings.vSyncCount = 0;
            }
            else
            {
                QualitySettings.vSyncCount = 1;
            }
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal(GUI.skin.textArea);
        GUILayout.Label(string.Format("TimeScale: {0:N2}", Time.timeScale, GUILayout.Width(150)));
        GUILayout.EndHorizontal();

        GUILayout.Space(30);
        GUILayout.BeginVertical(GUI.skin.textArea);
        GUILayout.Label("GM Command:");
        GMCommand = GUILayout.TextField(GMCommand);
        GUILayout.Space(30);
        // Empty commands are not sent, and the field clears after each send.
        if (GUILayout.Button("Send", sst) && GMCommand != string.Empty)
        {
            NetManager.Instance.RequstGM(GMCommand);
            GMCommand = string.Empty;
        }
        GUILayout.EndVertical();

        GUILayout.Space(30);
        //Memory Box
        GUILayout.BeginVertical(GUI.skin.textArea);

        if (GUILayout.Button("Memory", sst))
        {
            _show_mem_box = true;
        }
        GUILayout.Space(30);
        if (GUILayout.Button("FrameRate", sst))
        {
            // _60_frame_rate starts false, so the first press sets the target to 60.
            if (_60_frame_rate)
            {
                Application.targetFrameRate = 30;
            }
            else
            {
                Application.targetFrameRate = 60;
            }
            _60_frame_rate = !_60_frame_rate;
        }
        GUILayout.Space(30);
        if (GUILayout.Button("ShowHP", sst))
        {
        }
        GUILayout.Space(30);
        if (GUILayout.Button("10000 diamond", sst))
        {
            // GM commands use the form player id, command, argument, separated by semicolons.
            NetManager.Instance.RequstGM(string.Format("{0};purchase;10648", PlayerData.Instance.ID));
            NetManager.Instance.RequstGM(string.Format("{0};candyadd;10000", PlayerData.Instance.ID));
        }

        GUILayout.Space(30);
        if (GUILayout.Button("give me all", sst))
        {
            NetManager.Instance.RequstGM(string.Format("{0};addallequip;{1}", PlayerData.Instance.ID, 0));
        }
        GUILayout.Space(30);
        if (GUILayout.Button("100 exp", sst))
        {
            NetManager.Instance.RequestUpdateExp(100);
        }
        GUILayout.Space(30);
        if (GUILayout.Button("add 100 score", sst))
        {
            NetManager.Instance.RequstGM(string.Format("{0};scoreadd_normal;300", PlayerData.Instance.ID));
            NetManager.Instance.SendBattleResult(true, 0, 0,string.Empty, string.Empty, 0);
        }
        GUILayout.EndVertical();

        // DragWindow with no rect makes the whole window draggable. It comes last so the controls
        // above get their clicks first.
        GUI.DragWindow();
    }

    private void UpdateFPS()
    {
        // Measure average framerate
        m_FpsAccumulator++;
        // Frames are counted until the period ends, then divided by 0.5, so 30 frames gives 60.
        // The next deadline is advanced by 0.5 rather than reset from now, so after a long stall
        // this check passes on several frames in a row until it catches up.
        if (Time.realtimeSinceStartup > m_FpsNextPeriod)
        {
            m_CurrentFps = (int)(m_FpsAccumulator / fpsMeasurePeriod);
            m_FpsAccumulator = 0;
            m_FpsNextPeriod += fpsMeasurePeriod;
        }
    }


    void MemBoxWndFunc(int id)
    {
        // 1048576 bytes is one MiB, so every figure below is in MB.
        float divide = 1048576.0f;
        value[0] = UnityEngine.Profiling.Profiler.GetTotalAllocatedMemory() / divide;
        value[1] = UnityEngine.Profiling.Profiler.GetTotalReservedMemory() / divide;
        value[2] = UnityEngine.Profiling.Profiler.GetTotalUnusedReservedMemory() / divide;
        value[3] = UnityEngine.Profiling.Profiler.GetMonoHeapSize() / divide;
        value[4] = UnityEngine.Profiling.Profiler.GetMonoUsedSize() / divide;

        //Texture
        int mem = 0;
        // FindObjectsOfTypeAll also returns loaded textures that are not in the scene. The sum is
        // recomputed every time the window is drawn.
        Texture[] arr = Resources.FindObjectsOfTypeAll<Texture>();
        foreach (Texture ob in arr)
        {
            mem += UnityEngine.Profiling.Profiler.GetRuntimeMemorySize(ob);
        }
        tex_count = arr.Length;
        value[5] = mem / divide;

        GUILayout.Label(string.Format("Total Alloc: {0:N2} MB", value[0]));
        GUILayout.Label(string.Format("Total Reserved: {0:N2} MB", value[1]));
        GUILayout.Label(string.Format("Total UnusedReserved: {0:N2} MB", value[2]));
        GUILayout.Label(string.Format("Mono Heap: {0:N2} MB", value[3]));
        GUILayout.Label(string.Format("Mono Used: {0:N2} MB", value[4]));
        GUILayout.Label(string.Format("Texture Memory: {0} / {1:N2} MB", tex_count, value[5]));

        GUIStyle sst = new GUIStyle(GUI.skin.button);
        sst.fontSize = 30;
        if (GUILayout.Button("Close", sst))
        {
            _show_mem_box = false;
        }

        GUI.DragWindow();
    }

    Vector2 trace_scrollview = Vector2.zero;

    private void TraceWnd(int id)
    {
        GUIStyle sst = new GUIStyle(GUI.skin.button);
        sst.fontSize = 30;
        // The scroll position is kept in a field so it survives between OnGUI calls.
        trace_scrollview = GUILayout.BeginScrollView(trace_scrollview, GUI.skin.textArea);
        List<string> list = Util.GetTraceLog();
        foreach (var line in list)
        {
            GUILayout.Label(line);
        }
        GUILayout.EndScrollView();

        if (GUILayout.Button("Close", sst))
        {
            _show_tracelog_box = false;
        }
    }
}
