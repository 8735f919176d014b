/*
 * Plays sound through one persistent player object: Init finds or instantiates it, its Awake sets
 * the static instance that the static calls use, and Start and SetMute mute its three sources from
 * the sound option. Effects play either as one-shots on a shared source or on pooled children
 * handed out by _Get and returned by Free. Music plays from bgmSource by index into bgm. BossIn
 * and BossOut count nested boss phases, so only the first entry and the last exit start a
 * five-second iTween crossfade to and from bossSource.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class VSAudioPlayer : MonoBehaviour
{
    /// <summary>
    /// Idle pooled objects: Free appends to this list, _Get takes from the front, and Awake empties
    /// it when a player starts.
    /// </summary>
    private static LinkedList<GameObject> m_Recycle = new LinkedList<GameObject>();

    private static AudioSource _Get()
    {
        if (instance == null) return null;

        if (m_Recycle.Count > 0)
        {
            GameObject go = m_Recycle.First.Value;
            m_Recycle.RemoveFirst();

            go.SetActive(true);
            return go.GetComponent<AudioSource>();
        }
        else
        {    
            // childCount counts every child, active or idle, so at 20 children a 21st is still
            // made, and at 21 Play silently drops the sound.
            if (instance.transform.childCount > 20) return null;
            
            GameObject go = new GameObject();
            go.transform.parent = instance.transform;
            go.name = "Audio";
            go.transform.localPosition = Vector3.zero;

            AudioSource source = go.AddComponent<AudioSource>();
            source.loop = false;
            source.volume = 1.0f;
            // Unity priority runs from 0, most important, to 256, so these sources give way before
            // sources at the default 128 when voices run short.
            source.priority = 196;
            source.playOnAwake = false;

            go.AddComponent<VSAudioHelper>();

            return source;
        }
    }

    /// <summary>
    /// The object must keep its AudioSource, since _Get reads it back with GetComponent when it is
    /// reused.
    /// </summary>
    public static void Free(GameObject go)
    {
        go.SetActive(false);
        m_Recycle.AddLast(go);
    }

    public static  void Init()
    {
		GameObject audioGo = GameObject.Find("AudioPlayer");
		if (audioGo == null)
		{
			GameObject go = Resources.Load<GameObject>("Other/AudioPlayer");
			audioGo = GameObject.Instantiate(go);
			// Instantiate adds a clone suffix to the name, so the name is reset to match the Find
			// lookup on later calls.
			audioGo.name = "AudioPlayer";
			GameObject.DontDestroyOnLoad(audioGo);
		}

		if(instance != null)
			instance.SetMute();
    }

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        m_NodeGO = gameObject;
        m_Recycle.Clear();

        instance = this;      

        // The inspector volumes are kept as the full levels that fades and PlayBGM restore, since
        // fades overwrite the live volume.
        bossVolume  = bossSource.volume;
        bgmVolume   = bgmSource.volume;

        clipManager = CibaAudioClipManager.CreateListManager("Audio/Game", typeof(VSAudio));
    }

    void Start()
    {
        audioSource.mute    = !VSOption.soundEnable;
        bgmSource.mute      = !VSOption.soundEnable;
        bossSource.mute     = !VSOption.soundEnable;
    }

    void SetMute()
    {
        if (VSGameSetting.instance != null)
        {
            if (audioSource != null)
                audioSource.mute = !VSOption.soundEnable;

            if (bgmSource != null)
                bgmSource.mute = !VSOption.soundEnable;

            if (bossSource != null)
                bossSource.mute = !VSOption.soundEnable;
        }
    }

    void OnDestroy()
    {
        instance = null;
    }

    public static void EnableSound(bool isOn)
    {
        VSOption.soundEnable.Set(isOn);
        VSGameSetting.Save();
        // Requires a live instance. Sounds already playing on pooled sources go on, while new ones
        // are refused by the soundEnable checks.
        instance.bgmSource.mute  = !isOn;
        instance.audioSource.mute = !isOn;
    }

    public static bool IsEnable()
    {
        return VSOption.soundEnable;
    }

    public static void PlayOneShot(VSAudio audio, float volumnScale = 1.0f)
    {
        if (instance == null)
        {
            return;
        }
        if (!VSOption.soundEnable)
        {
            return;
        }

        CibaAudioClip clip = instance.clipManager.GetClip(audio);

        // All one-shots share audioSource and may overlap on it.
        instance.audioSource.PlayOneShot(clip.clip, clip.volume);
    }

    public static void Play(VSAudio audio, float volumnScale = 1.0f)
    {
        if (!Common.isInBattle)
        {   
            return;
        }

        if (!VSOption.soundEnable)
        {
            return;
        }

        // A null here also covers a missing player, since _Get checks instance first.
        AudioSource source = _Get();
        if (source == null)
        {  
            return;
        }

        CibaAudioClip clip = instance.clipManager.GetClip(audio);
        
        source.clip = clip.clip;
        // Example: a clip volume of 0.8 at the default audioVolumn of 0.25 plays at 0.2.
        source.volume = clip.volume * instance.audioVolumn;
        source.Play();
    }

    public static void PlayBGM(int idx, bool loop = true)
    {
        if (!VSOption.soundEnable)
        {
            instance.bgmSource.Stop();
            return;
        }

        instance.bgmSource.loop = loop;
        // An unchanged clip is not restarted, though loop is still updated; StopBGM clears the
        // clip, so any index restarts afterwards.
        if (instance.bgmSource.clip != instance.bgm[idx])
        {  
            instance.bgmSource.clip = instance.bgm[idx];
            instance.bgmSource.volume = instance.bgmVolume;
            instance.bgmSource.Play();

            instance.bossSource.volume = 0.0f;
            instance.bossSource.Stop();
        }
    }

    public static void ResetBGM()
    {
        // Stops a running crossfade first, or its next update would overwrite these volumes.
        iTween.Stop(instance.gameObject);
        instance.bgmSource.volume = instance.bgmVolume;
        instance.bgmSource.Stop();
        instance.bossSource.volume = 0.0f;
        instance.bossSource.Stop();
    }

    public static void StopBGM()
    {
        instance.bgmSource.Stop();
        instance.bgmSource.clip = null;
    }

    public static void PauseBGM()
    {
        // Uses Stop, not Pause, so UnpauseBGM plays the clip from its beginning.
        instance.bgmSource.Stop();
    }

    public static void UnpauseBGM()
    {
        if (!VSOption.soundEnable)
        {
            return;
        }
        instance.bgmSource.Play();
    }

    public void OnBossIn()
    {
        if (!VSOption.soundEnable)
        {
            return;
        }
        // Nested entries only add to the count, and with sound off the count is left unchanged.
        if (bossRefCounter == 0)
        {
			iTween.Stop(instance.gameObject);
            // iTween sends the named callbacks to this object as v goes from 0 to 1 over 5
            // seconds.
            iTween.ValueTo(instance.gameObject, iTween.Hash("from", 0, "to", 1, "delay", 0f, "time", 5, "onstart", "_OnStart_Boss", "onupdate", "_OnUpdate_Boss", "oncomplete", "_OnEnd_Boss"));
        }
        bossRefCounter += 1;
    }

    public void OnBossOut()
    {
        if (!VSOption.soundEnable)
        {
            return;
        }
        bossRefCounter -= 1;
        if (bossRefCounter == 0)
        {
			iTween.Stop(instance.gameObject);
			iTween.ValueTo(instance.gameObject, iTween.Hash("from", 0, "to", 1, "delay", 0, "time", 5, "onstart", "_OnStart_BGM", "onupdate", "_OnUpdate_BGM", "oncomplete", "_OnEnd_BGM"));
        }
    }

    public static void BossIn()
    {
        if (instance && instance.gameObject)
        {
            instance.OnBossIn();
        }
    }

    public static void BossOut()
    {
        if (instance && instance.gameObject)
        {
            instance.OnBossOut();
        }
    }

    void _OnStart_BGM()
    {
        bgmSource.volume = 0.0f;
        bgmSource.Play();
    }

    void _OnEnd_BGM()
    {
        bossSource.volume = 0.0f;
        bossSource.Stop();
    }

    void _OnStart_Boss()
    {
        bossSource.volume = 0.0f;
        bossSource.Play();
    }

    void _OnEnd_Boss()
    {
        bgmSource.volume = 0.0f;
        bgmSource.Stop();
    }

    void _OnUpdate_Boss(float v)
    { 
            // Example: the music falls from full at v 0 to half at 0.25 and to silence at 0.5; the
            // boss track stays silent until 0.8, and v 0.9 gives half of bossVolume.
            float bossT = (v - 0.8f) / 0.2f;
            if (bossT < 0)
            {
                bossT = 0;
            }

            float bgmT = (0.5f - v) / 0.5f;
            if (bgmT > 1)
            {
                bgmT = 1;
            }

            bossSource.volume   = bossT * bossVolume;
            bgmSource.volume    = bgmT * bgmVolume;
    }

    void _OnUpdate_BGM(float v)
    {
            float bossT = (v - 0.8f) / 0.2f;
            if (bossT < 0)
            {
                bossT = 0;
            }

            float bgmT = (0.5f - v) / 0.5f;
            if (bgmT > 1)
            {
                bgmT = 1;
            }

            // Mirrors _OnUpdate_Boss: the boss track fades over the first half, and the music
            // returns between 0.8 and 1.
            bgmSource.volume    = bossT * bgmVolume;
            bossSource.volume   = bgmT * bossVolume;
    }

    public AudioSource bgmSource;
    private AudioSource audioSource;

    public AudioClip[] bgm;
    public AudioSource bossSource;
    public float audioVolumn = 0.25f;

    private int bossRefCounter;

    static GameObject m_NodeGO;

    private float bgmVolume, bossVolume;

    public static VSAudioPlayer instance;
    private CibaAudioClipManager clipManager;

    public const int BGM_MAIN = 0;
    public const int BGM_BATTLE = 1;
    public const int BGM_BATTLE_BOSS = 2;
    /// <summary>
    /// Same index as BGM_BATTLE_BOSS, so both pick the same clip.
    /// </summary>
    public const int BGM_BATTLE_BOSS_COM = 2;
    public const int BGM_BATTLE_WIN = 3;
    public const int BGM_BATTLE_LOSS = 4;
    public const int BGM_MENU = 5;
}
