// Stand-in for the audio toolkit (AudioController, AudioItem, AudioSubItem, AudioObject and its
// SingletonMonoBehaviour<T> base), not the real library: nothing is heard. The scene's
// AudioController remembers what plays, whether music is on, paused or sound muted; every audio id
// has one placeholder clip (the engine's placeholder length). Without an AudioController in the
// scene the calls do nothing, as the toolkit's do.
using System.Collections.Generic;
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    /// <summary>The active instance in the scene, or null.</summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
            }
            return instance;
        }
    }

    public static bool DoesInstanceExist()
    {
        return Instance != null;
    }
}

public class AudioSubItem
{
    public AudioClip Clip;
}

public class AudioItem
{
    public AudioSubItem[] subItems;
}

public class AudioObject : MonoBehaviour
{
    public AudioSource primaryAudioSource
    {
        get { return GetComponent<AudioSource>(); }
    }
}

public class AudioController : SingletonMonoBehaviour<AudioController>
{
    static readonly Dictionary<string, AudioItem> items = new Dictionary<string, AudioItem>();

    bool musicEnabled = true;
    bool soundMuted;
    bool musicPaused;
    string currentMusic;
    // Sound effects play until their clip ends (simulated time).
    readonly Dictionary<string, float> soundEndTimes = new Dictionary<string, float>();
    readonly Dictionary<string, AudioObject> audioObjects = new Dictionary<string, AudioObject>();

    public static AudioObject Play(string audioID)
    {
        AudioController ac = Get("Play");
        if (ac == null) return null;
        ac.soundEndTimes[audioID] = Time.time + GetAudioItem(audioID).subItems[0].Clip.length;
        return ac.ObjectFor(audioID);
    }

    public static AudioObject PlayMusic(string audioID, float volume, float delay, float startTime)
    {
        AudioController ac = Get("PlayMusic");
        if (ac == null) return null;
        ac.currentMusic = audioID;
        ac.musicPaused = false;
        return ac.ObjectFor(audioID);
    }

    public static bool IsPlaying(string audioID)
    {
        AudioController ac = Instance;
        if (ac == null) return false;
        if (audioID == ac.currentMusic) return ac.musicEnabled && !ac.musicPaused;
        float end;
        return ac.soundEndTimes.TryGetValue(audioID, out end) && Time.time < end;
    }

    public static bool Stop(string audioID)
    {
        AudioController ac = Get("Stop");
        if (ac == null) return false;
        bool wasPlaying = IsPlaying(audioID);
        ac.soundEndTimes.Remove(audioID);
        if (audioID == ac.currentMusic) ac.currentMusic = null;
        return wasPlaying;
    }

    public static void EnableMusic(bool b)
    {
        AudioController ac = Get("EnableMusic");
        if (ac != null) ac.musicEnabled = b;
    }

    public static void MuteSound(bool b)
    {
        AudioController ac = Get("MuteSound");
        if (ac != null) ac.soundMuted = b;
    }

    public static void PauseMusic(float fadeOut)
    {
        AudioController ac = Get("PauseMusic");
        if (ac != null) ac.musicPaused = true;
    }

    public static void UnpauseMusic(float fadeIn)
    {
        AudioController ac = Get("UnpauseMusic");
        if (ac != null) ac.musicPaused = false;
    }

    /// <summary>Every id has one sub item with a placeholder clip.</summary>
    public static AudioItem GetAudioItem(string audioID)
    {
        AudioItem item;
        if (!items.TryGetValue(audioID, out item))
        {
            AudioClip clip = new AudioClip();
            clip.name = audioID;
            item = new AudioItem { subItems = new[] { new AudioSubItem { Clip = clip } } };
            items[audioID] = item;
        }
        return item;
    }

    // State readers (the toolkit's own names), for the host and tests.
    public static bool IsMusicEnabled()
    {
        return Instance != null && Instance.musicEnabled;
    }

    public static bool IsSoundMuted()
    {
        return Instance != null && Instance.soundMuted;
    }

    public static bool IsMusicPaused()
    {
        return Instance != null && Instance.musicPaused;
    }

    /// <summary>The id of the music last started (null when none), for the host and tests.</summary>
    public static string CurrentMusicID
    {
        get { return Instance != null ? Instance.currentMusic : null; }
    }

    static AudioController Get(string call)
    {
        AudioController ac = Instance;
        if (ac == null) Debug.LogWarning("AudioController." + call + ": no AudioController in the scene");
        return ac;
    }

    AudioObject ObjectFor(string audioID)
    {
        AudioObject ao;
        if (!audioObjects.TryGetValue(audioID, out ao) || ao == null)
        {
            GameObject go = new GameObject("AudioObject " + audioID);
            go.transform.parent = transform;
            go.AddComponent<AudioSource>();
            ao = go.AddComponent<AudioObject>();
            audioObjects[audioID] = ao;
        }
        return ao;
    }
}
