using UnityEngine;

/// <summary>
/// Background music on its own AudioSource beside GameMain; effects on AudioSources taken from
/// GameMain.audioPool. Clips load through ResourceManager by resource name; the full-path form drops
/// the folders of its path first, as the effect calls in LuaHelper do.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance { get; private set; }

    AudioSource bgSource;
    float bgVolume = 1;
    float effectVolume = 1;

    void Awake()
    {
        // GameMain adds this component; everyone else reaches it through Instance.
        Instance = this;
        bgSource = gameObject.AddComponent<AudioSource>();
        bgSource.loop = true;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public float BgVolume
    {
        get { return bgVolume; }
        set
        {
            bgVolume = value;
            bgSource.volume = value;
        }
    }

    /// <summary>
    /// Scales the volume of the effects started from now on.
    /// </summary>
    public float EffectVolume
    {
        get { return effectVolume; }
        set { effectVolume = value; }
    }

    public void PlayBG(string fileName)
    {
        PlayBG(fileName, 0);
    }

    /// <summary>
    /// Replaces the current track and loops the new one from startTime seconds; a missing clip
    /// leaves the current track playing.
    /// </summary>
    public void PlayBG(string fileName, float startTime)
    {
        AudioClip clip = LoadClip(fileName);
        if (clip == null)
        {
            return;
        }
        bgSource.Stop();
        bgSource.clip = clip;
        bgSource.volume = bgVolume;
        bgSource.time = startTime;
        bgSource.Play();
    }

    public void StopBG()
    {
        bgSource.Stop();
    }

    public AudioSource PlayEffectAtPoint(string name, Vector3 point)
    {
        return Play(name, point, 1, 1, false);
    }

    public AudioSource Play(string name, Vector3 point, float volume, float pitch, bool loop)
    {
        return PlayClip(name, point, volume, pitch, loop, -1);
    }

    /// <summary>
    /// Plays the sound for durTime seconds, then its source goes back to the pool.
    /// </summary>
    public AudioSource PlayEffectAtPointFullPath(string name, Vector3 point, float durTime, bool loop)
    {
        return PlayClip(name.Substring(name.LastIndexOf('/') + 1), point, 1, 1, loop, durTime);
    }

    /// <summary>
    /// Without a duration a one-shot goes back to the pool when its clip ends, and a loop stays until
    /// the script despawns it. Returns null when the clip is missing.
    /// </summary>
    AudioSource PlayClip(string name, Vector3 point, float volume, float pitch, bool loop, float duration)
    {
        AudioClip clip = LoadClip(name);
        if (clip == null)
        {
            return null;
        }
        float aliveTime = duration;
        if (aliveTime <= 0 && !loop && pitch > 0)
        {
            aliveTime = clip.length / pitch;
        }
        GameObject go = GameMain.audioPool.spawn("AudioSource", aliveTime);
        go.transform.position = point;
        AudioSource source = go.GetComponent<AudioSource>();
        source.Stop();
        source.clip = clip;
        source.volume = volume * effectVolume;
        source.pitch = pitch;
        source.loop = loop;
        source.Play();
        return source;
    }

    AudioClip LoadClip(string name)
    {
        AudioClip clip = ResourceManager.Load(name, typeof(AudioClip), true) as AudioClip;
        if (clip == null)
        {
            Debuger.LogError("SoundManager: no sound " + name);
        }
        return clip;
    }
}
