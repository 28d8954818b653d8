/*
 * Plays positional sound effects from a pool of SoundItem objects, each owning a GameObject with
 * its own AudioSource, while scene music runs on one BGMSoundItem wrapping a source on the
 * persistent listener object. A play call looks up the table record, loads the clip and takes an
 * item from the inactive list. AudioManager.Update ticks every active item and returns it to the
 * pool once its elapsed time reaches the clip length. Enable flags loaded from PlayerPrefs decide
 * whether a source actually starts, and each finished scene load adds items to the inactive pool.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pooled audio track. Its position can be fixed or can follow a Transform, and it counts
/// elapsed time so the manager knows when a one-shot has finished.
/// </summary>
public class SoundItem
{
    private float _duration;
    private float _elapse;
    private int _id;
    private bool _loop;

    /// <summary>
    /// Play only starts the source when this is EST_BGM or EST_SFX and the matching enable flag is
    /// on, so it must be set before Play; the default EST_End never plays.
    /// </summary>
    public ESoundType _type = ESoundType.EST_End;
    private GameObject _go;

    private AudioSource _source;
    Transform _targetFollow;
    public SoundItem()
    {
        CreateGO();
    }

    public int Id
    {
        get { return _id; }
        set 
        { 
            _id = value; 
        }
    }

    /// <summary>
    /// True when elapsed time has reached the clip length. A fresh or reset item, at 0 and 0,
    /// counts as invalid. Looping items never advance elapsed time, so they stay valid until
    /// removed explicitly.
    /// </summary>
    public bool Invalid
    {
        get { return _elapse >= _duration; }
    }

    void CreateGO()
    {
        _go = new GameObject("SoundTrack");
        _go.hideFlags = HideFlags.NotEditable;
        _go.transform.position = Vector3.zero;
        _source = _go.AddComponent<AudioSource>();
        _source.playOnAwake = false;
    }

    /// <summary>
    /// Readies the item for reuse. If its GameObject has been destroyed, Unity's null comparison is
    /// true and a new one is made. _id, volume and maxDistance are left as they were.
    /// </summary>
    public void Reset()
    {
        _type = ESoundType.EST_End;
        _duration = 0f;
        _elapse = 0f;
        _loop = false;
        if (_go == null)
        {
            CreateGO();
        }
        _go.transform.position = Vector3.zero;
        _targetFollow = null;
        _source.clip = null;
    }

    public void Volume(float volume)
    {
        _source.volume = volume;
    }
    public void Play(AudioClip ac, Vector3 pos, float volume, bool loop = false)
    {
        if (_go == null)
        {
            LogManager.LogError("!");
            CreateGO();
        }
        _go.transform.position = pos;
        _targetFollow = null;
        _source.volume = volume;
        Play(ac, loop);
    }

	/// <summary>
	/// Sets the audible range but not the volume, so the source keeps whatever volume it last had.
	/// </summary>
	public void PlayES(AudioClip ac, Vector3 pos, float range, bool loop = false)
	{
		_go.transform.position = pos;
		_targetFollow = null ;
		_source.maxDistance = range;
		Play ( ac, loop );
	}

    /// <summary>
    /// Starts at the target's position; Update then keeps moving the object to the target's
    /// position each frame.
    /// </summary>
    public void Play(AudioClip ac, Transform target, bool loop = false)
    {
        _go.transform.position = target.position;
        _targetFollow = target;
        Play(ac, loop);
    }
    /// <summary>
    /// Duration comes from the clip length even when the enable flag stops playback, so a silent
    /// item still returns to the pool after that time.
    /// </summary>
    private void Play(AudioClip ac, bool loop)
    {
        _duration = ac.length;
        _elapse = 0f;
        _loop = loop;
        _source.clip = ac;
        if ((_type == ESoundType.EST_BGM && SystemBasis<AudioManager>.Instance._BGMEnable) ||
            (_type == ESoundType.EST_SFX && SystemBasis<AudioManager>.Instance._SFXEnable))
        {
            _source.Play();
        }
        _source.loop = _loop;
    }
    public void Play()
    {
        _source.Play();
    }
    public void Stop()
    {
        _source.Stop();
    }
    /// <summary>
    /// Elapsed time grows only for non-looping items; looping ones stay active.
    /// </summary>
    public void Update()
    {
        if (_targetFollow != null)
        {
            _go.transform.position = _targetFollow.position;
        }
        if (!_loop)
        {
            _elapse += Time.deltaTime;
        }
        if (_type == ESoundType.EST_BGM)
        {
        }
        else if (_type == ESoundType.EST_SFX)
        {
        }
    }
}
/// <summary>
/// Wraps the single music AudioSource it is given. Play and Resume start it only while music is
/// enabled.
/// </summary>
class BGMSoundItem
{
    private float _duration;
    private float _elapse;
    private int _id;
    private bool _loop;
    private AudioSource _audioSrc;


    public BGMSoundItem(AudioSource audiosrc)
    {
        _audioSrc = audiosrc;
    }
    BGMSoundItem() { }

    public int Id
    {
        get { return _id; }
        set
        {
            _id = value;
        }
    }
    public bool Invalid
    {
        get { return _elapse >= _duration; }
    }

    public void Play(AudioClip ac, float volume, bool loop)
    {
        _duration = ac.length;
        _elapse = 0f;
        _loop = loop;
        _audioSrc.clip = ac;
        _audioSrc.volume = volume;
        if (SystemBasis<AudioManager>.Instance._BGMEnable)
        {
            _audioSrc.Play();
        }
        _audioSrc.loop = _loop;
    }

    public void Volume(float volume)
    {
        _audioSrc.volume = volume;
    }
    public void Stop()
    {
        _audioSrc.Stop();
    }
    public void Resume()
    {
        if (SystemBasis<AudioManager>.Instance._BGMEnable)
            _audioSrc.Play();
    }
}

/// <summary>
/// The enable flags are public and read by the sound items on every play; they are persisted only
/// through SavePlayerPrefs.
/// </summary>
public class AudioManager : SystemBasis<AudioManager>
{
    private GameObject _listenerGO;
    private BGMSoundItem _bgm;
    private Transform _followTarget;
    public bool _BGMEnable = true;
    public bool _SFXEnable = true;
    public float _BGMVolume = 1;
    public float _SFXVolume = 1;
    private List<SoundItem> _activeList = new List<SoundItem>();
    private List<SoundItem> _inactiveList = new List<SoundItem>();
    /// <summary>
    /// Scene-owned AudioSources registered through AddAudioInScene so they can be stopped and
    /// resumed together.
    /// </summary>
    private List<AudioSource> _audioList = new List<AudioSource>();

    private List<int> _track_in_use = new List<int>();
    private List<GameObject> _track_go = new List<GameObject>();

    public GameObject GetListernerGo() { return _listenerGO; }

    /// <summary>
    /// The listener object survives scene loads and also hosts the music source. Missing enable
    /// keys are written as 1, so both flags default to on.
    /// </summary>
    public override void Init()
    {
        _listenerGO = new GameObject("AudioListenerGameObject");
        _listenerGO.AddComponent<AudioListener>();
        AudioSource src = _listenerGO.AddComponent<AudioSource>();
        _bgm = new BGMSoundItem(src);
        GameObject.DontDestroyOnLoad(_listenerGO);

        if (PlayerPrefs.HasKey("BGM Enable"))
        {
            _BGMEnable = PlayerPrefs.GetInt("BGM Enable") == 1 ? true : false;
        }
        else
        {
            PlayerPrefs.SetInt("BGM Enable", 1);
        }
        if (PlayerPrefs.HasKey("SFX Enable"))
        {
            _SFXEnable = PlayerPrefs.GetInt("SFX Enable") == 1 ? true : false;
        }
        else
        {
            PlayerPrefs.SetInt("SFX Enable", 1);
        }
        GameConfige.MUSIC_ENABLE = _BGMEnable;
        GameConfige.SOUND_ENABLE = _SFXEnable;
		SystemBasis<EventManager>.Instance.RegisterEvent (EventID.EID_LoadScene_Complete, OnSceneLoadComplete, false);
    }

	void OnSceneLoadComplete(EventParam param)
	{
		// Adds 50 items after a battle scene loads and 10 after any other. ResizePool only
		// appends, so two battle loads with no Reset between them leave 100 extra items.
		int num = SystemBasis<SceneLoadManager>.Instance.CurrentScene is BattleScene ? 50 : 10;
		ResizePool(num);

	}
    public void ResizePool(int num)
    {
        for (int i = 0; i < num; i++)
        {
            _inactiveList.Add(new SoundItem());
        }
    }
    public override void Update()
    {
        // Goes backwards because DestroySI removes the current element from _activeList.
        for (int i = _activeList.Count - 1; i >= 0; i--)
        {
            SoundItem si = _activeList[i];
            si.Update();
            if (si.Invalid)
            {
                DestroySI(_activeList[i]);
            }
        }

    }
    /// <summary>
    /// Moves the listener after the frame's Update calls, using the target's position for that
    /// frame.
    /// </summary>
    public override void LateUpdate()
    {
        if (_followTarget != null)
        {
            _listenerGO.transform.position = _followTarget.position;
        }
    }
    /// <summary>
    /// Returns active items to the pool, then empties both lists, so every pooled item is dropped;
    /// the next scene load refills the pool.
    /// </summary>
    public override void Reset()
    {
		for (int i = _activeList.Count - 1; i >= 0; i--)
        {
            DestroySI(_activeList[i]);
        }
        _activeList.Clear();
        _inactiveList.Clear();
        _followTarget = null;
    }
    public void FollowTarget(Transform trans)
    {
        _followTarget = trans;
    }
    public void SetPosition(Vector3 pos)
    {
        _listenerGO.transform.position = pos;
    }
    /// <summary>
    /// Takes from the end of the inactive list and makes a new item only when the pool is empty.
    /// The item is already in the active list on return.
    /// </summary>
    private SoundItem CreateSI()
    {
        if (_inactiveList.Count == 0)
        {
			SoundItem si = new SoundItem();
			_activeList.Add(si);
            return si;
        }

        int index = _inactiveList.Count - 1;
        SoundItem item = _inactiveList[index];
        _inactiveList.RemoveAt(index);
        _activeList.Add(item);
        return item;
    }
    private void DestroySI(SoundItem si)
    {
        _activeList.Remove(si);
        si.Reset();
        _inactiveList.Add(si);
    }
    public void StopActiveBGM()
    {
        for (int i = 0; i < _activeList.Count; i++)
        {
            if (_activeList[i]._type == ESoundType.EST_BGM)
            {
                _activeList[i].Stop();
            }
        }
    }
    public void StopActiveSFX()
    {
        for (int i = 0; i < _activeList.Count; i++)
        {
            if (_activeList[i]._type == ESoundType.EST_SFX)
            {
                _activeList[i].Stop();
            }
        }
    }
    /// <summary>
    /// Stops pooled tracks of both kinds, the music source and the registered scene sources.
    /// </summary>
    public void StopSceneSound()
    {
        StopActiveBGM();
        StopActiveSFX();
        StopSceneBGM();
        StopAudioInScene();
    }
    /// <summary>
    /// Pooled tracks and music restart only if their enable flag is on. Registered scene sources
    /// are played with no flag check.
    /// </summary>
    public void ResumeSceneSound()
    {
        PlayActiveBGM();
        PlayActiveSFX();
        PlaySceneBGM();
        PlayAudioInScene();
    }
    public void PlayActiveSFX()
    {
        for (int i = 0; i < _activeList.Count; i++)
        {
            if (_activeList[i]._type == ESoundType.EST_SFX && _SFXEnable)
            {
                _activeList[i].Play();
            }
        }
    }
    public void SetBGMVolume(float volume)
    {
        _bgm.Volume(volume);
    }

    public void StopSceneBGM()
    {
        _bgm.Stop();
    }
    public void PlaySceneBGM()
    {
        _bgm.Resume();
    }
    public void PlayActiveBGM()
    {
        for (int i = 0; i < _activeList.Count; i++)
        {
            if (_activeList[i]._type == ESoundType.EST_BGM && _BGMEnable)
            {
                _activeList[i].Play();
            }
        }
    }
    /// <summary>
    /// Removes every active item with this id. Decrementing i re-checks the slot that shifted down:
    /// with ids [3,3,7], removing index 0 leaves [3,7], and index 0 is checked again.
    /// </summary>
    public void StopBGM(int soundid)
    {
        for (int i = 0; i < _activeList.Count; i++)
        {
            if (_activeList[i].Id == soundid)
            {
                DestroySI(_activeList[i]);
                i--;
                continue;
            }
        }
    }

    /// <summary>
    /// Drops pooled tracks marked EST_BGM, then plays the clip on the music source. It restarts
    /// only if the id differs or a refresh is forced, so asking for the playing id again does
    /// nothing. A missing clip returns before the music changes.
    /// </summary>
    public void PlayerBGMClip(AudioFile soundType, float volume_in = 0f, bool bforceRefresh = false)
    {
        for (int i = _activeList.Count - 1; i >= 0; i--)
        {
            if (_activeList[i]._type == ESoundType.EST_BGM)
            {
                DestroySI(_activeList[i]);
            }
        }
		float volume = 1.0f ;
		AudioClip ac = GetAudioClip ( (int)soundType, ref volume ) ;
        if (ac == null)
        {
            return;
        }

        if (_bgm.Id != (int)soundType || bforceRefresh)
        {
			_bgm.Play ( ac, volume, true);
            _bgm.Id = (int)soundType;
        }
    }
    /// <summary>
    /// Returns the first active item with this id, whatever its type.
    /// </summary>
    private SoundItem GetSFX(int soundid)
    {
        SoundItem si = _activeList.Find((SoundItem sound) => { return sound.Id == soundid; });
        return si;
    }
    /// <summary>
    /// Stops only the first match. The item stays active until its elapsed time runs out, and a
    /// looping one stays active indefinitely.
    /// </summary>
    public void stop(int type)
    {
        SoundItem si = GetSFX(type);
        if (si != null)
        {
            si.Stop();
        }
    }
    public void stop(AudioFile type)
    {
        SoundItem si = GetSFX((int)type);
        if (si != null)
        {
            si.Stop();
        }
    }
    public void play(AudioFile type)
    {
        play(type, Vector3.zero);
    }

    public void play(int type)
    {
        play(type, Vector3.zero);
    }

    public void play(AudioFile type, Vector3 pos, float vol = 1f, bool loop = false)
    {
		float volume = 0.0f ;
		AudioClip ac = GetAudioClip ( (int)type, ref volume ) ;
        if (ac == null)
        {
            return;
        }
        SoundItem si = CreateSI();
        si.Id = (int)type;
        si._type = ESoundType.EST_SFX;
		si.Play ( ac, pos, volume, loop);
    }

    public void play(int type, Vector3 pos, float vol = 1f, bool loop = false)
    {
		float volume = 0.0f ;
		AudioClip ac = GetAudioClip ( type, ref volume ) ;
        if (ac == null)
        {
            return;
        }
        SoundItem si = CreateSI();
        si.Id = (int)type;
        si._type = ESoundType.EST_SFX;
		si.Play ( ac, pos, volume, loop);
    }
    public SoundItem play(AudioClip ac, float volume)
    {
        SoundItem si = CreateSI();
        // The id is the hash of the clip name, so stop(int) can find the item by that hash.
        si.Id = ac.name.GetHashCode();
        si._type = ESoundType.EST_SFX;
        si.Play(ac, Vector3.zero, volume);
        return si;
    }
    public void play(AudioFile type1, AudioFile type2, Vector3 pos)
    {
        // Random.Range with ints excludes the maximum, hence +1: 4 and 6 give 4, 5 or 6.
        int type = Random.Range((int)type1, (int)type2+1);
		float volume = 0.0f ;
		AudioClip ac = GetAudioClip ( type, ref volume ) ;
        if (ac == null)
        {
            return;
        }
        SoundItem si = CreateSI();
        si.Id = (int)type;
        si._type = ESoundType.EST_SFX;
		si.Play ( ac, pos, volume, false);
    }

	/// <summary>
	/// Returns null, leaving volume unchanged, when the table has no record. When the record has an
	/// extra file name, Random.Range(0, 2) gives 0 or 1, so either file is picked half the time.
	/// Volume is set from the record even if the clip fails to load.
	/// </summary>
	private AudioClip GetAudioClip(int soundid, ref float volume)
	{
		SoundRecord soundRecord = SoundTable.Instance.GetData (soundid);
		if (soundRecord != null) {
			string path = null;

			#region Random Sound File
			bool isUseAdditionalBGM = false;
			if (soundRecord.file_name_addition.CompareTo (string.Empty) != 0) {
				isUseAdditionalBGM = Random.Range (0, 2) == 1;
			}

			if (isUseAdditionalBGM) {
				path = SystemBasis<ResourceManager>.Instance.FormatPath (ResPath.Sound, soundRecord.file_name_addition);
			}
			else {
				path = SystemBasis<ResourceManager>.Instance.FormatPath (ResPath.Sound, soundRecord.file_name);
			}
			#endregion

			AudioClip ac = SystemBasis<ResourceManager>.Instance.GetResource<AudioClip>( path,false, ResPath.NULL	);
			if( ac == null ) 
			{
				LogManager.LogError(path+" 没有找到！"); 
			}
			volume = soundRecord.volume;
			return ac;
		}
		return null;
	}


    /// <summary>
    /// Writes 1 or 0, matching how Init reads the keys back.
    /// </summary>
    public void SavePlayerPrefs()
    {
        PlayerPrefs.SetInt("BGM Enable", _BGMEnable ? 1 : 0);
        PlayerPrefs.SetInt("SFX Enable", _SFXEnable ? 1 : 0);
        PlayerPrefs.Save();
    }
    public void AddAudioInScene(AudioSource audio)
    {
        _audioList.Add(audio);
    }
    public void StopAudioInScene()
    {
        for (int i = 0; i < _audioList.Count; i++)
        {
            // Skips sources that Unity has destroyed, which compare equal to null.
            if (null != _audioList[i])
            {
                _audioList[i].Stop();
            }
        }
    }

    public void PlayAudioInScene()
    {
        for (int i = 0; i < _audioList.Count; i++)
        {
            if (null != _audioList[i])
            {                
                _audioList[i].Play();
            }
        }
    }
}
