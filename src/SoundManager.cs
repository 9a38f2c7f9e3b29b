/*
 * Persistent singleton that plays music and sound effects by key. Each key is resolved through a
 * sound table to a filename, and the clip is loaded from Resources or from the sound bundle into a
 * cache keyed by filename. Music uses two looping sources: PlayBgm puts the new clip on the idle
 * one, BgmTransition cross-fades, then swaps the references so bgmAudioSource is always the
 * audible one. Effects go through one source via PlayOneShot, gated by the on/off state, a repeat
 * filter and the stored volume. LoadSoundTable must run before keys other than BGM_INTRO resolve.
 */
using System.Text;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Valvador;
using Valvador.Resource;
using Object = UnityEngine.Object;
using HRBall.Common;

/// <summary>
/// 효과음 조정
/// </summary>
public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
    const string soundTablePath = "TextAsset/soundTable";

    /// <summary>
    /// Both loading paths try these folders in order, effects first and then music, whether loading
    /// from Resources or looking up bundle paths.
    /// </summary>
    const string sfxPath = "Sound/Se/";
    const string bgmPath = "Sound/Bgm/";

    const string soundBundleName = "sound";

    /// <summary>
    /// Fade length in seconds and the cap on music level. The effective level is bgmMaxVolume times
    /// bgmVolume, for example 0.4 × 0.5 = 0.2.
    /// </summary>
    readonly float bgmTransitionTime = 1f;
    readonly float bgmMaxVolume = 0.4f;
    /// <summary>
    /// Holds only BGM_INTRO, so the intro music can play before LoadSoundTable replaces the whole
    /// dictionary.
    /// </summary>
    private Dictionary<string, SoundTableProperty> soundTableData = new Dictionary<string, SoundTableProperty>()
    {
        { "BGM_INTRO", new SoundTableProperty() { filename = "Intro", bundle = false } }
    };

    // Bundle에서 로드된 AudioClip 은 자동 Realse가 되지 않음.
    // 특정 시점에 UnloadAudioClip 를 호출해 제거 해야함.
    private Dictionary<string, AudioClip> clipPool = new Dictionary<string, AudioClip>();
    private AudioListener listener = null;

    private AudioSource bgmAudioSource;
    /// <summary>
    /// Idle music source. It receives the next clip and fades in, then swaps roles with
    /// bgmAudioSource.
    /// </summary>
    private AudioSource bgmTransitionTarget;

    private AudioSource sfxAudioSource;

    #region  SoundOption
    /// <summary>
    /// Each volume is read from PlayerPrefs on first get. These flags record that the read
    /// happened, so later gets use the cached field.
    /// </summary>
    private bool configSELoaded = false;
    private bool configBgmLoaded = false;
    private bool configSfxLoaded = false;

    private float globalSEVolume = 1.0f;
    private float globalBgmVolume =1.0f;
    private float globalSfxVolume = 1.0f;
    #endregion

    private bool BgmOn
    {
        get { return Constants.configBgm; }
    }

    private bool SfxOn
    {
        get { return Constants.configSfx; }
    }

    /// <summary>
    /// Number of LoadSfxAsync runs still in progress.
    /// </summary>
    private int loading = 0;
    public bool IsLoading
    {
        get{
            return loading > 0;
        }
    }

    public float seVolume
    {
        get
        {
            if (!configSELoaded)
            {
                configSELoaded = true;
                globalSEVolume = PlayerPrefs.GetFloat("Sound", 1.0f);
            }

            return globalSEVolume;
        }
        set
        {
            if (globalSEVolume != value)
            {
                configSELoaded = true;
                globalSEVolume = value;

                PlayerPrefs.SetFloat("Sound", value);
            }
        }
    }

    public float bgmVolume
    {
        get
        {
            if (!configBgmLoaded)
            {
                configBgmLoaded = true;
                globalBgmVolume = PlayerPrefs.GetFloat("BgmSound", 1.0f);
            }

            return globalBgmVolume;
        }
        set
        {
            if (globalBgmVolume != value)
            {
                configBgmLoaded = true;
                globalBgmVolume = value;

                PlayerPrefs.SetFloat("BgmSound", value);

                // A change reaches the playing track only while music is on. While it is off, the
                // source stays at 0 and the new level applies when music is turned back on.
                if(bgmAudioSource != null && soundBGMState) {
                    bgmAudioSource.volume = bgmMaxVolume * value;
                }
            }
        }
    }

    public float sfxVolume
    {
        get
        {
            if (!configSfxLoaded)
            {
                configSfxLoaded = true;
                globalSfxVolume = PlayerPrefs.GetFloat("SfxSound", 1.0f);
            }

            return globalSfxVolume;
        }
        set
        {
            if (globalSfxVolume != value)
            {
                configSfxLoaded = true;
                globalSfxVolume = value;

                PlayerPrefs.SetFloat("SfxSound", value);
            }
        }
    }

    private bool m_SEState = true;
    /// <summary>
    /// The getter rereads PlayerPrefs on every access, so the m_ field only mirrors the last read.
    /// bool.ToString writes True or False, Convert.ToBoolean parses it back, and a missing key
    /// counts as true.
    /// </summary>
    public bool soundSEState
    {
        set { 
            m_SEState = value;
            PlayerPrefs.SetString("SoundState", value.ToString());
        }
        get { 
            m_SEState = Convert.ToBoolean(PlayerPrefs.GetString("SoundState", "true"));
            return m_SEState;
        }
    }

    private bool m_BGMState = true;
    public bool soundBGMState
    {
        set { 
            m_BGMState = value;
            PlayerPrefs.SetString("SoundBGMState", value.ToString());

            // Turning music off sets volume 0 without stopping playback, so the track keeps its
            // position. Turning it on restores bgmMaxVolume × bgmVolume at once.
            if(m_BGMState)
            {
                bgmAudioSource.volume = bgmMaxVolume * bgmVolume;
            } else
            {
                bgmAudioSource.volume = 0f;
            }
        }
        get { 
            m_BGMState = Convert.ToBoolean(PlayerPrefs.GetString("SoundBGMState", "true"));
            return m_BGMState;
        }
    }

    private bool m_SFXState = true;
    public bool soundSFXState
    {
        set { 
            m_SFXState = value;
            PlayerPrefs.SetString("SoundSFXState", value.ToString());
        }
        get { 
            m_SFXState = Convert.ToBoolean(PlayerPrefs.GetString("SoundSFXState", "true"));
            return m_SFXState;
        }
    }

    protected override void OnAwakeSingleton()
    {
        // The sources are created as children of this object, so they share its persistent
        // lifetime.
        InitializeAudioSource();
        DontDestroyOnLoad(this);
    }

    public void LoadSoundTable()
    {
        TextAssetLoader.Instance.LoadJson<Dictionary<string, SoundTableProperty>>(soundTablePath, out soundTableData);
    }

    /// <summary>
    /// Each source is created only if missing, so a repeated call leaves existing ones alone. The
    /// two music sources are configured identically so they can swap roles.
    /// </summary>
    private void InitializeAudioSource()
    {
        if (bgmAudioSource == null)
        {
            var obj = new GameObject();
            obj.transform.parent = transform;
            bgmAudioSource = obj.AddComponent<AudioSource>();
            bgmAudioSource.priority = 50;
            bgmAudioSource.pitch = 1;
            bgmAudioSource.loop = true;
            bgmAudioSource.playOnAwake = false;
        }

        if (bgmTransitionTarget == null)
        {
            var obj = new GameObject();
            obj.transform.parent = transform;
            bgmTransitionTarget = obj.AddComponent<AudioSource>();
            bgmTransitionTarget.priority = 50;
            bgmTransitionTarget.pitch = 1;
            bgmTransitionTarget.loop = true;
            bgmTransitionTarget.playOnAwake = false;
        }

        if (sfxAudioSource == null)
        {
            var obj = new GameObject();
            obj.transform.parent = transform;
            sfxAudioSource = obj.AddComponent<AudioSource>();
            sfxAudioSource.priority = 50;
            sfxAudioSource.pitch = 1;
            sfxAudioSource.loop = false;
            sfxAudioSource.playOnAwake = false;
        }

        // Clearing the name lets the first PlayBgm pass its filename comparison.
        currentBgmClipName = string.Empty;
    }
    
    /// <summary>
    /// Removes any AudioListener from the main camera, or from any camera when there is no main
    /// one. It then adds a listener to this object if none exists yet.
    /// </summary>
    private void SetListener()
    {
        // 카메라에 붙어있는 listener 가 있을 경우 체크 후 옮긴다.
        Camera cam = Camera.main;
        if (null == cam)
        {
            cam = FindObjectOfType(typeof(Camera)) as Camera;
        }

        if (cam != null)
        {
            if (cam.GetComponent<AudioListener>() != null)
            {
                Destroy(cam.GetComponent<AudioListener>());
            }
        }

        if (listener == null || !listener || !listener.enabled || !listener.gameObject.activeInHierarchy)
        {
            if (listener == null)
            {
                listener = gameObject.AddComponent<AudioListener>();
            }
        }
    }

    private string currentBgmClipName;
    private string beforeBgmClipName;
    private string currentBgmKey;

    // Key에 해당하는 사운드 리소스를 로드하고 크로스 페이드를 한다.
    public void PlayBgm(string key)
    {
        // Null or empty keys are ignored. This also makes PlayBgmBefore do nothing until a second
        // track has been played.
        if (string.IsNullOrEmpty(key))
            return;

        var newClip = GetClipByKey(key);
        // Filenames are compared, so another key naming the track already playing does not restart
        // it. An unknown key gives a null clip and is ignored.
        if (newClip != null && currentBgmClipName != GetSoundTableProperty(key).filename)
        {
            SetListener();
            // The previous track key is kept so that PlayBgmBefore can switch back to it.
            beforeBgmClipName = currentBgmKey;
            currentBgmKey = key;
            currentBgmClipName = GetSoundTableProperty(key).filename;
            bgmTransitionTarget.clip = newClip;
            // Stopping halts any fade in progress before its swap. The idle source then restarts
            // the new clip from volume 0, while the old track continues down from its current
            // level.
            base.StopCoroutine("BgmTransition");
            base.StartCoroutine("BgmTransition");
        }
    }

    public void PlayBgmBefore()
    {
        PlayBgm(beforeBgmClipName);
    }

	public void StopBgm()
	{
        // Stops only the audible source. PlayBgmReplay plays it again from the start.
        bgmAudioSource.Stop();
	}

    public void PlayBgmReplay()
    { 
        bgmAudioSource.Play();
    }

    IEnumerator BgmTransition()
    {
        // The idle source is reactivated here because the previous transition deactivated it.
        bgmTransitionTarget.gameObject.SetActive(true);

        bgmTransitionTarget.volume = 0;
        bgmTransitionTarget.Play();

        var remainTime = bgmTransitionTime;

        while (remainTime > 0)
        {
            if(soundBGMState) { 
                // Each frame, both sources move by deltaTime / bgmTransitionTime of the target
                // level. At 60 fps with bgmVolume 1, a step is about 0.0167 × 0.4 ≈ 0.0067,
                // covering 0.4 in one second. While music is off, nothing changes and remainTime
                // does not run down, so the fade waits.
                bgmAudioSource.volume -= (Time.deltaTime / bgmTransitionTime) * bgmMaxVolume * bgmVolume;

                if (bgmTransitionTarget.volume < (bgmMaxVolume * bgmVolume))
                    bgmTransitionTarget.volume += (Time.deltaTime / bgmTransitionTime) * bgmMaxVolume * bgmVolume;

                remainTime -= Time.deltaTime;
            }

            yield return null;
        }

        // The old source is deactivated and cleared, and then the references are swapped. The next
        // PlayBgm therefore loads into the freed source.
        bgmAudioSource.gameObject.SetActive(false);
        bgmAudioSource.clip = null;

        var temp = bgmAudioSource;

        bgmAudioSource = bgmTransitionTarget;
        bgmTransitionTarget = temp;
    }

    #region API
    /// <summary>A sound effect by its type: the sound of the key of the same name.</summary>
    public void PlaySe(SE_TYPE type)
    {
        // The enum member's name is the table key, so the names must match the keys exactly.
        PlaySoundByKey(type.ToString());
    }
    public void PlaySoundByKey(string key)
    {
        PlaySoundByKey(key, 1f, 1f, false);
    }
    public void PlaySoundByKey(string key, bool isLoop)
    {
        PlaySoundByKey(key, 1f, 1f, isLoop);
    }
    public void PlaySoundByKey(string key, float volume)
    {
        PlaySoundByKey(key, volume, 1f, false);
    }
    public void PlaySoundByKey(string key, float volume, float pitch, bool isLoop = false)
    {
        // When effects are off, nothing is loaded or played.
        if (!soundSEState)
            return;

        // These keys are always dropped silently.
        if (key == "SHOW_LINEUP" || key == "SHOW_SHOP" || key == "SHOW_TC" || key == "SHOW_TF" || key == "SHOW_TRADE" || key == "SHOW_INVEN")
        {
            return;
        }


        var newClip = GetClipByKey(key);
        if (newClip == null)
            return;

        // A repeat of the same clip within 0.1 seconds of its last accepted play is dropped. For
        // example, a play at 5.00 blocks a repeat at 5.05 but not one at 5.12.
        float timestamp = RealTime.time;

        //  같은곳에서 위치에서 타격 클립이 여러번 플레이 되는 경우 하나만 출력
        if (lastClip == newClip && lastTimestamp + 0.1f > timestamp)
            return;

        lastClip = newClip;
        lastTimestamp = timestamp;

        // The requested volume is scaled by the stored effect volume. A result of 0.01 or less,
        // such as 1 × 0.005, plays nothing.
        volume *= seVolume;

        if (volume > 0.01f && newClip != null)
        {
            SetListener();

            // Pitch and loop are written to the shared source before the play, and they stay set
            // for later plays.
            if (listener != null && listener.enabled && listener.gameObject.activeInHierarchy)
            {
                if (sfxAudioSource != null)
                {
                    sfxAudioSource.priority = 50;
                    sfxAudioSource.pitch = pitch;
                    sfxAudioSource.loop = isLoop;
                    sfxAudioSource.PlayOneShot(newClip, volume);
                }

                return;
            }
        }
    }

    /// <summary>
    /// Collects the keys whose file is not cached, or is cached as null, and starts one background
    /// load for them. Unknown keys are logged and skipped, and nothing starts if every file is
    /// already cached.
    /// </summary>
    public void PreloadSfx(params string[] keys)
    {
        if (!soundSEState)
            return;

        List<string> needsLoadKeys = new List<string>();
        foreach(var k in keys)
        {
            var prop = GetSoundTableProperty(k);
            if (null != prop)
            {
                if (!clipPool.TryGetValue(prop.filename, out var clip) || clip == null)
                {
                    needsLoadKeys.Add(k);
                }
            }
        }

        if (needsLoadKeys.Count > 0)
        {
            StartCoroutine(LoadSfxAsync(needsLoadKeys));
        }
    }

    /// <summary>
    /// Every request starts before the first yield, so the files load concurrently while the loop
    /// waits on each request in turn.
    /// </summary>
    IEnumerator LoadSfxAsync(List<string> keys)
    {
        loading++;
        var requests = new Dictionary<string, AsyncOperation>();
        foreach (var key in keys)
        {
            var prop = GetSoundTableProperty(key);
            if (null != prop)
            {
                var filename = prop.filename;
                
                // The cache is checked again because it may have filled since PreloadSfx ran.
                // Requests are keyed by filename, so two keys naming one file load it once.
                if (!clipPool.TryGetValue(filename, out var clip) || clip == null)
                {
                    // default로 resource에서 로드
                    AsyncOperation req = null;
                    if(prop.bundle) {
                        req = ResourceLoader.Instance.LoadAsyncFrom<AudioClip>(soundBundleName, filename);
                    } else {
                        req = Resources.LoadAsync<AudioClip>(sfxPath + filename);
                    }
                    requests[filename] = req;
                }
            }
        }

        foreach(var req in requests)
        {
            if (!req.Value.isDone)
            {
                yield return req.Value;
            }

            AudioClip clip;
            // A request that is not a ResourceRequest is treated as an AssetBundleRequest, the
            // only other kind created above.
            if (req.Value is ResourceRequest)
            {
                clip = (AudioClip)(req.Value as ResourceRequest).asset;
            }
            else
            {
                clip = (AudioClip)(req.Value as AssetBundleRequest).asset;
            }

            // A failed load leaves the cache unchanged, so a later preload tries that file again.
            if (clip != null)
            {
                clipPool[req.Key] = clip;
            }
        }
        loading--;
    }

    public void StopSFXSound()
    {
        if (null != sfxAudioSource)
        {
            sfxAudioSource.Stop();
        }
    }
    #endregion

    #region 테스트용
    /// <summary>
    /// Resources에 있는 Sound clip을 로드해서 캐시한다.
    /// 설정되어있는 soundtable 과는 상관없이 이름을 찾는다.
    /// 주로 테스트용도로 필요에 사용
    /// </summary>
    /// <param name="clipname"></param>
    /// <returns></returns>
    public AudioClip GetClipInResources(string clipname)
    {
        // On a cache miss, the effects folder is tried, then the music folder. Only a clip that is
        // found gets cached, so a missing name is searched for and logged again on every call.
        if (!clipPool.TryGetValue(clipname, out var clip))
        {
            clip = Resources.Load<AudioClip>(sfxPath + clipname);

            if (clip == null)
            {
                clip = Resources.Load<AudioClip>(bgmPath + clipname);
                if (clip == null)
                {
                    Debug.LogWarning("No Clip in resources : " + clipname);
                }
            }

            if (clip != null)
            {
                clipPool.Add(clipname, clip);
            }
        }

        return clip;
    }

    /// <summary>
    /// 번들된 es3 soundassetbundle에 있는 sound clip을 로드해서 캐시한다.(bundle 을 제외한 파일이름으로) 
    /// 설정되어있는 soundtable 과는 상관없이 이름을 찾는다.
    /// 주로 테스트용도로 필요에 사용
    /// </summary>
    /// <param name="clipname"></param>
    /// <returns></returns>
    private AudioClip GetClipInBundle(string clipname)
    {
        // A failed bundle load is cached as null, and that null entry triggers a fresh attempt on
        // the next call.
        AudioClip clip = null;
        if (!clipPool.TryGetValue(clipname, out clip))
        {
            clip = LoadFromBundle(clipname);
            clipPool.Add(clipname, clip);
        }
        else if (clip == null)
        {
            clipPool[clipname] = LoadFromBundle(clipname);
            clip = clipPool[clipname];
        }
        return clip;
    }

    private AudioClip LoadFromBundle(string clipname)
    {
        AudioClip clip = null;
        clip = ResourceLoader.Instance.LoadFrom<AudioClip>(soundBundleName, sfxPath + clipname);

        if (clip == null)
        {
            clip = ResourceLoader.Instance.LoadFrom<AudioClip>(soundBundleName, bgmPath + clipname);
            if (clip == null)
            {
                Debug.LogWarning("No Clip in bundle : " + clipname);
            }
        }

        return clip;
    }

    /// <summary>
    /// soundTable.json에서 설정한 리스트에 따라 키값으로 clip을 가져옴.
    /// (sfx: resources 1개씩 / bgm: es3)
    /// </summary>
    public AudioClip GetClipByKey(string key)
    {
        var prop = GetSoundTableProperty(key);
        if (prop != null)
        {
            // Returns null for an unknown key; otherwise the table's bundle flag picks the loader.
            return prop.bundle ? GetClipInBundle(prop.filename) : GetClipInResources(prop.filename);
        }

        return null;
    }

    SoundTableProperty GetSoundTableProperty(string key)
    {
        // Returns null when the table itself is null or the key is absent; an absent key also logs
        // a warning.
        if (soundTableData == null)
            return null;

        SoundTableProperty prop = null;
        if (!soundTableData.TryGetValue(key, out prop))
        {
            Debug.LogWarning("Missing Sound Clip Key : " + key);
        }
        return prop;
    }
    #endregion

    /// <summary>
    /// Clip and time of the last play accepted by the repeat filter.
    /// </summary>
    private AudioClip lastClip = null;
    private float lastTimestamp = 0;

    public void UnloadAudioClip()
    {
        // Only the references are dropped, so the next request for any key loads its clip again.
        clipPool.Clear();
    }
}
