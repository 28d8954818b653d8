/*
 * Switches the current Scene in two steps. LoadScene leaves the old scene, shows the loading panel
 * and queues the new one; after 0.3 s of unscaled time, Update makes it current and sends
 * EID_LoadScene with its file name. When EID_LoadScene_Complete arrives, loading ends and the
 * scene's EnterScene runs its loaded callback. The current scene also gets the per-frame Update
 * and LateUpdate calls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoadManager : SystemBasis<SceneLoadManager>
{

    int scene_effect_id = -1;
    string scene_type_id = string.Empty;

    private Scene current;

    private GameObject scene_environment_obj = null;

    public bool IsLoading
    {
        get { return isLoading; }
    }

    public Scene CurrentScene
    {
        get { return current; }
    }

    /// <summary>
    /// The completion handler is registered before the login scene's Load, so the first load's
    /// completion is already handled.
    /// </summary>
    public override void Init()
    {
        EventManager.Instance.RegisterEvent(EventID.EID_LoadScene_Complete, LoadSceneComplete, false);
        current = new LoginScene();
        current.Load();
    }

    private float _loadtime;
    private Scene nextScene;
    private bool isLoading;

    public override void Update()
    {
        current.Update();
        if (nextScene == null)
        {
            return;
        }
        // Unscaled time keeps the delay running even when Time.timeScale is 0.
        if (_loadtime > 0)
        {
            _loadtime -= Time.unscaledDeltaTime;
        }
        else
        {
            _loadtime = 0;
            current = nextScene;
            LoadSceneParam param = new LoadSceneParam();
            param._scene_file = nextScene.FileName;

            EventManager.Instance.SendEvent(EventID.EID_LoadScene, param, false);
            nextScene = null;
        }

    }

    public override void LateUpdate()
    {
        current.LateUpdate();
    }

    public override void Reset()
    {

    }

    public T GetCurrentScene<T>() where T : Scene
    {
        return current as T;
    }

    public void LoadScene(Scene scene)
    {
        if (current != null)
        {
            current.LeaveScene();
        }

        //prevent random on each map when back to last map
        scene_type_id = string.Empty;

        isLoading = true;


        UIFactory.Instance.LoadingPanel.GetComponent<UI_Loading>().InitLoading();
        _loadtime = 0.3f;
        nextScene = scene;

    }

    private void LoadSceneComplete(EventParam param)
    {
        isLoading = false;
        current.EnterScene();



    }



    public static T CreateScene<T>(int sceneid) where T : Scene
    {

        return default(T);
    }

    /// <summary>
    /// Scene bounds are 2D, with their y applied to the position's z; x and z are clamped and y is
    /// left as is.
    /// </summary>
    public void ClampPosition(ref Vector3 pos)
    {
        Vector2 m_min = current.SceneMinimumPoint();
        Vector2 m_max = current.SceneMaximizePoint();
        pos.x = Mathf.Clamp(pos.x, m_min.x, m_max.x);
        pos.z = Mathf.Clamp(pos.z, m_min.y, m_max.y);

    }
}
