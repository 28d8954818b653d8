/*
 * An NGUI widget that hosts an effect prefab, which is looked up by ID in TableParticle, loaded
 * through ResourceManager and parented under the widget. Setting effectID either replaces,
 * restarts or hides the effect. LateUpdate hides the widget once its particles are dead or its
 * longest animation has played. FillOccupiedDC gives every particle and mesh renderer its own
 * material copy, carrying the widget draw call's render queue, so the effect sorts along with the
 * UI. SetScissorRect crops the shared UI camera to a normalized rectangle without moving its
 * content.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/UI Effect Display")]
public class UIParticleDisplay : UIWidget
{

    /// <summary>
    /// EET_End means no effect has been classified yet, or the effect has neither particles nor
    /// Animators. LateUpdate does nothing in that state.
    /// </summary>
    enum EEffectType
    {
        EET_Particle,
        EET_Animation,
        EET_End,
    }

    private GameObject effectObj = null;


    /// <summary>
    /// Zero means no effect. The effectID setter compares new values against this field to choose
    /// between replacing and restarting.
    /// </summary>
    private int _effectID = 64;

    private float _duration = 0;
    private float _elapse = 0;
    /// <summary>
    /// While false, LateUpdate measures the animation duration on its next run and then starts the
    /// countdown.
    /// </summary>
    private bool _countdown = false;

    private EEffectType _effectType = EEffectType.EET_End;
    private Rect scissorRect = new Rect(0, 0, 1, 1);
    public bool ignoreTimeScale = true;

    // Cache mat instance.
    private Dictionary<ParticleSystem, Material> cache_mat = new Dictionary<ParticleSystem, Material>();
    /// <summary>
    /// Both caches are keyed by renderer component and hold material copies owned by this widget.
    /// ClearMaterialCache destroys those copies when the effect object is replaced.
    /// </summary>
    private Dictionary<MeshRenderer, Material> cache_meshMat = new Dictionary<MeshRenderer, Material>();
    private float lastTime;
    /// <summary>
    /// A duration of zero or below (no Animators, or a looping state) never triggers Hide, because
    /// LateUpdate only counts down when _duration &gt; 0.
    /// </summary>
    private void SetCountDown(float duration)
    {
        _duration = duration;
        _elapse = duration;
        _countdown = true;
    }

    private void ClearCountDown()
    {
        _countdown = false;
    }

    /// <summary>
    /// When ignoreTimeScale is false, particles are stepped by real elapsed time; lastTime is reset
    /// when the effect is created or the widget is enabled.
    /// </summary>
    void Update()
    {

        if (effectObj != null && !ignoreTimeScale)
        {
            ParticleSystem[] pss = effectObj.GetComponentsInChildren<ParticleSystem>();

            if (pss != null && pss.Length > 0)
            {                
                // For example, if 0.05 seconds of real time passed since lastTime, every system
                // advances 0.05 seconds without restarting. Then lastTime is moved forward.
                float deltaTime = Time.realtimeSinceStartup - lastTime;
                foreach (ParticleSystem ps in pss)
                {
                    ps.Simulate(deltaTime, true, false);
                }
                lastTime = Time.realtimeSinceStartup;
            }
        }
    }

    void LateUpdate()
    {
        // _effectType becomes Particle or Animation only after effectObj was created, and the
        // setter resets it to EET_End before destroying effectObj.
        if (_effectType == EEffectType.EET_Particle)
        {
            ParticleSystem ps = effectObj.GetComponentInChildren<ParticleSystem>();
            if (ps != null)
            {
                // IsAlive(true) also checks child systems. Once every one has finished, the widget
                // hides itself.
                if (!ps.IsAlive(true))
                {
                    Hide();
                }
            }
            else
            {
                Hide();
            }

        }
        else if (_effectType == EEffectType.EET_Animation)
        {
            if (!_countdown)
            {
                // Reads layer 0 of every Animator. The duration is the longest current state
                // length, or -1 as soon as any state loops. For example, non-looping states of 1.2
                // and 0.8 seconds give 1.2.
                Animator[] allAnimator = effectObj.GetComponentsInChildren<Animator>();

                float duration = 0;
                for(int i = 0; i < allAnimator.Length; i ++)
                {
                    AnimatorStateInfo stateInfo = allAnimator[i].GetCurrentAnimatorStateInfo(0);
                    duration = stateInfo.length > duration ? stateInfo.length : duration;

                    if (stateInfo.loop)
                    {
                        duration = -1;
                        break;
                    }
                }
                SetCountDown(duration);
            }
            else 
            {
                if (_duration > 0)
                {
                    if (_elapse <= 0)
                    {
                        Hide();
                    }
                    else
                    {
                        // The countdown uses Time.deltaTime, so it follows timeScale even when the
                        // Animators run on unscaled time.
                        _elapse -= Time.deltaTime;
                    }
                }
            }
        }
    }

    public override bool OccupyDC()
    {
        return true;
    }

    public int effectID
    {
        set
        {
            // Zero hides the widget but keeps effectObj. A later non-zero ID never equals 0, so it
            // destroys that object and loads a new one.
            if (value == 0)
            {
                _effectID = 0;
                Hide();
            }
            else if (_effectID != value)
            {
                // The old object and its cached material copies are destroyed first. _effectType
                // is then reset so LateUpdate ignores the effect until CreateEffectEntity
                // classifies the new object.
                if (null != effectObj)
                {
                    UnityEngine.Object.Destroy(effectObj);
                    ClearMaterialCache();

                    effectObj = null;

                }

                _effectID = value;
                _effectType = EEffectType.EET_End;

                CreateEffectEntity();
            }
            else
            {
                // Setting the same ID again restarts the effect. Particles replay, and an
                // animation has its duration measured again on the next LateUpdate.
                if (_effectType == EEffectType.EET_Particle)
                {
                    if (null != effectObj)
                    {
                        ParticleSystem ps = effectObj.GetComponentInChildren<ParticleSystem>();

                        if (null != ps)
                        {
                            ps.Play(true);
                        }

                    }
                }
                else if (_effectType == EEffectType.EET_Animation)
                {
                    ClearCountDown();
                }
            }
        }

        get { return _effectID; }
    }

    protected void CreateEffectEntity()
    {
        // Effects load only in play mode. In edit mode effectObj stays null.
        if (Application.isPlaying)
        {
            if (null == effectObj)
            {
                ParticleData _effectData = TableParticle.Instance.GetData(_effectID);
                // If no data or resource comes back, effectObj stays null and the type stays
                // EET_End, so nothing is shown or hidden automatically.
                if (_effectData != null)
                {
                    string path = SystemBasis<ResourceManager>.Instance.FormatPath(ResPath.Particle, _effectData.file_name);
                    effectObj = SystemBasis<ResourceManager>.Instance.GetResource<GameObject>(path, true);

                    if (effectObj != null)
                    {
                        // The effect is parented at the widget's origin with unit scale. SetLayer
                        // gives it the widget's layer so it renders with the same UI camera.
                        effectObj.transform.parent = this.transform;
                        effectObj.transform.localScale = Vector3.one;
                        effectObj.transform.localPosition = Vector3.zero;
                        // Resetting lastTime here keeps Update's first real-time step from
                        // including time that passed before the effect was created.
                        lastTime = Time.realtimeSinceStartup;

                        NGUITools.SetLayer(effectObj, this.gameObject.layer);

                        ParticleSystem ps = null;

                        // Any ParticleSystem among the children makes the effect a particle type.
                        // Animators are searched including inactive ones. An object with neither
                        // keeps EET_End.
                        if (null != (ps = effectObj.GetComponentInChildren<ParticleSystem>()))
                        {
                            ps.Play(true);
                            _effectType = EEffectType.EET_Particle;
                        }
                        else if(effectObj.GetComponentsInChildren<Animator>(true).Length != 0)
                        {
                            ClearCountDown();
                            if (effectObj != null && !ignoreTimeScale)
                            {
                                Animator[] anim = effectObj.GetComponentsInChildren<Animator>();
                                if (anim != null && anim.Length > 0)
                                {
                                    foreach(var ani in anim)
                                    {
                                        // When ignoreTimeScale is false, Animators switch to
                                        // unscaled time, which matches how Update steps particles
                                        // by real time.
                                        ani.updateMode = AnimatorUpdateMode.UnscaledTime;
                                    }
                                }
                            }
                            _effectType = EEffectType.EET_Animation;

                        }

                    }
                }
            }

        }

    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Resetting on enable keeps time spent disabled from being simulated in a single step.
        lastTime = Time.realtimeSinceStartup;
    }

    private void ClearMaterialCache()
    {
        // Destroys only the cached copies, not the shared materials they were copied from.
        foreach (var m in cache_mat.Values)
        {
            UnityEngine.Object.Destroy(m);
        }
        cache_mat.Clear();
        foreach (var m in cache_meshMat.Values)
        {
            UnityEngine.Object.Destroy(m);
        }
        cache_meshMat.Clear();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    public override void FillOccupiedDC()
    {
        if (Application.isPlaying)
        {
            if (effectObj != null && drawCall != null)
            {
                // Every particle and mesh renderer, including inactive ones, takes the render
                // queue of this widget's draw call.
                int curRenderQueue = drawCall.renderQueue;
                var pss = effectObj.GetComponentsInChildren<ParticleSystem>(true);
                foreach (var ps in pss)
                {
                    if (!cache_mat.ContainsKey(ps))
                    {
                        // The copy of the shared material kept in the cache is what gets the
                        // render queue and is reassigned as sharedMaterial.
                        var m = new Material(ps.GetComponent<Renderer>().sharedMaterial);
                        m.CopyPropertiesFromMaterial(ps.GetComponent<Renderer>().sharedMaterial);
                        cache_mat.Add(ps, m);
                    }

                    // The queue is written to the cached copy on every call, so a change in the
                    // draw call's queue reaches renderers that already have a copy.
                    cache_mat[ps].renderQueue = curRenderQueue;
                    ps.GetComponent<Renderer>().sharedMaterial = cache_mat[ps];
                }

                var meshRenderers = effectObj.GetComponentsInChildren<MeshRenderer>(true);
                if (meshRenderers != null)
                {
                    foreach (var mr in meshRenderers)
                    {
                        if (!cache_meshMat.ContainsKey(mr))
                        {
                            // Mesh renderers get their own copies in a separate cache, but are
                            // handled the same way as particle renderers.
                            var m = new Material(mr.GetComponent<Renderer>().sharedMaterial);
                            m.CopyPropertiesFromMaterial(mr.GetComponent<Renderer>().sharedMaterial);
                            cache_meshMat.Add(mr, m);
                        }

                        cache_meshMat[mr].renderQueue = curRenderQueue;
                        mr.GetComponent<Renderer>().sharedMaterial = cache_meshMat[mr];
                    }
                }
            }
        }
    }

    //展示
    public void Show()
    {
        // An ID of zero means there is nothing to show, so the widget stays inactive.
        if (effectID == 0)
        {
            return;
        }

        gameObject.SetActive(true);

        if (Application.isPlaying)
        {
            if (null != effectObj)
            {
                // 重置特效
                effectObj.SetActive(false);
                // Turning the effect object off and back on restarts its components before the
                // particles are replayed.
                effectObj.SetActive(true);
                
                //播放特效
                ParticleSystem ps = effectObj.GetComponentInChildren<ParticleSystem>();

                if (null != ps)
                {
                    ps.Play(true);
                }
            }
        }
    }

    //隐藏
    public void Hide()
    {
        if (Application.isPlaying)
        {
            if (null != effectObj)
            {
                ParticleSystem ps = effectObj.GetComponentInChildren<ParticleSystem>();

                if (null != ps)
                {
                    // Only the first ParticleSystem found is stopped. Its child systems stop with
                    // it by default.
                    ps.Stop();
                }

            }

        }

        // Deactivating the widget also stops its Update and LateUpdate, so hidden effects are
        // neither stepped nor timed.
        gameObject.SetActive(false);
    }

    //设置位置
    public Vector3 Position
    {
        set
        {
            transform.localPosition = value;
        }
    }

    //设置比例
    public Vector3 localScale
    {
        set
        {
            // This applies only to an existing effect. An effect created later is reset to
            // Vector3.one.
            if (null != effectObj)
            {
                effectObj.transform.localScale = value;
            }
        }
    }

    public void SetScissorRect(Rect r)
    {
        //设置归一化的显示范围
        if (r.x < 0)
        {
            // Clamps to the 0 to 1 range. For example, (-0.2, 0.5, 0.6, 0.7) becomes x 0 with
            // width 0.4, then height min(1 - 0.5, 0.7) = 0.5. Width and height must stay above
            // zero.
            r.width += r.x;
            r.x = 0;
        }
        if (r.y < 0)
        {
            r.height += r.y;
            r.y = 0;
        }
        r.width = Mathf.Min(1 - r.x, r.width);
        r.height = Mathf.Min(1 - r.y, r.height);

        
        // Restoring the full viewport and default projection before reading oriProjectionMatrix
        // keeps an earlier crop from compounding with this one.
        SystemBasis<UIFactory>.Instance._UICamera.rect = new Rect(0, 0, 1, 1);
        SystemBasis<UIFactory>.Instance._UICamera.ResetProjectionMatrix();
        Matrix4x4 oriProjectionMatrix = SystemBasis<UIFactory>.Instance._UICamera.projectionMatrix;
        
        SystemBasis<UIFactory>.Instance._UICamera.rect = r;

        Matrix4x4 scaleMatrix = Matrix4x4.TRS(new Vector3(r.x, r.y, 0), Quaternion.identity, new Vector3(r.width, r.height, 1));
        // With viewport rect r, a projected point n lands on screen at x + w * (n' + 1) / 2. Here
        // n' = (n + 1 - 2x) / w - 1, so the result is (n + 1) / 2. Every UI element therefore
        // keeps its full-screen position, and only the part inside r is drawn.
        Matrix4x4 cropMatrix = Matrix4x4.TRS(new Vector3(1 / r.width - 1, 1 / r.height - 1, 0), Quaternion.identity, new Vector3(1 / r.width, 1 / r.height, 1));
        Matrix4x4 translateMatrix = Matrix4x4.TRS(new Vector3(-r.x * 2 / r.width, -r.y * 2 / r.height, 0), Quaternion.identity, Vector3.one);

        SystemBasis<UIFactory>.Instance._UICamera.projectionMatrix = translateMatrix * cropMatrix * oriProjectionMatrix;
    }
}
