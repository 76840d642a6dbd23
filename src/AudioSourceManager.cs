/*
 * Plays audio clips through a pool of AudioSource components added to this GameObject. play takes
 * a source from _pool, or adds a new component, then configures and starts it and appends it to
 * _used. Update then moves each source that has stopped back to _pool with its clip cleared. Every
 * created source is also recorded in _maps under a generated name, which stopAllSound and
 * stop(name) use to find and reclaim playing sources. The static isEnableSound flag is loaded from
 * PlayerPrefs in Awake and gates play for all managers.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;

public class AudioSourceManager : MonoBehaviour
{
    /// <summary>
    /// Used by play when no forceGroup is passed; if left null, sources get no mixer group.
    /// </summary>
    [SerializeField]
    public AudioMixerGroup defaultAudioMixerGroup;

    /// <summary>
    /// Idle sources kept for reuse; both taking and returning happen at the end, so the most
    /// recently freed source is reused first.
    /// </summary>
    private LinkedList<AudioSource> _pool = new LinkedList<AudioSource>();
    private LinkedList<AudioSource> _used = new LinkedList<AudioSource>();
    /// <summary>
    /// Holds every source this manager has created, keyed by name; entries are never removed, so
    /// pooled sources stay listed too.
    /// </summary>
    private Dictionary<string, AudioSource> _maps = new Dictionary<string, AudioSource>();

    static int audioSourceManagerId = 0;

    public int audioId
    {
        get;
        private set;
    }

    public string othername
    {
        get;
        private set;
    }

    private string generateAudioSourceName()
    {
        // Post-increment, so for the first manager to wake (AudioSourceManager0, from the static
        // counter) sources are named AudioSourceManager0_0, then AudioSourceManager0_1.
        return othername + "_" + audioId++;
    }

    private static string generateAudioSourceManagerName()
    {
        return "AudioSourceManager" + audioSourceManagerId++;
    }

    void Awake()
    {
        othername = generateAudioSourceManagerName();

        // A missing key reads as 1, so sound starts enabled; each manager's Awake reloads the
        // shared static flag.
        isEnableSound = PlayerPrefs.GetInt("SOUND_TOGGLE", 1) == 1;
    }

    public static bool isEnableSound = false;
    public static void ToggleSound()
    {
        // Flips and saves the flag; disabling only blocks later play calls, and sources already
        // playing carry on.
        isEnableSound = ! isEnableSound;
        PlayerPrefs.SetInt("SOUND_TOGGLE", isEnableSound ? 1 : 0);

        if (isEnableSound)
            MonoBehaviourSingleton<UISoundHandler>.GetSingleton().playSound("OnButtonClick");
    }

    void Start()
    {

    }

    void Update()
    {
        if (_used.Count > 0)
        {
            LinkedListNode<AudioSource> node = _used.First;
            LinkedListNode<AudioSource> next = null;

            while(node!=null)
            {
                // Next is read before reclaiming because Remove detaches the node, after which its
                // Next is null and the walk would end early.
                next = node.Next ;

                if (node.Value.isPlaying == false)
                {
                    reclaimAudioSource(node);
                }

                node = next;
            }
        }
    }

    private AudioSource getAudioSouce()
    {
        AudioSource audio = null;

        if (_pool.Count > 0)
        {
            audio = _pool.Last.Value;
            _pool.RemoveLast();
        }

        // Covers an empty pool, and also a pooled component that was destroyed, since Unity
        // compares destroyed objects equal to null.
        if (audio == null)
        {
            audio = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
            string name = generateAudioSourceName();
            // Add throws on a duplicate key; the per-manager prefix plus the ever-increasing
            // audioId keeps names distinct.
            _maps.Add(name, audio);
        }

        return audio;
    }

    private void reclaimAudioSource(LinkedListNode<AudioSource> node)
    {
        if (node != null)
        {
            node.Value.clip = null;
            _used.Remove(node);
            _pool.AddLast(node.Value);
        }
        else
        {
            return;
        }
    }

    public AudioSource play(AudioClip clip, bool loop = false, float pitch = 1.0f, float volume = 1.0f, AudioMixerGroup forceGroup = null)
    {
        if (isEnableSound == false)
            return null;

        if (clip != null)
        {
            AudioSource audio = getAudioSouce();
            if (audio != null)
            {
                // A reused source keeps its old settings, so clip, group, loop, pitch and volume
                // are all set again before Play.
                audio.clip = clip;
                audio.outputAudioMixerGroup = forceGroup == null ? this.defaultAudioMixerGroup : forceGroup;
                audio.loop = loop;
                audio.pitch = pitch;
                audio.volume = volume;
                audio.Play();
                _used.AddLast(audio);

                return audio;
            }
        }
        return null;
    }

    public void stopAllSound()
    {
        // Walks _maps rather than _used, so reclaiming, which edits only _used and _pool, leaves
        // this enumeration intact.
        foreach (var pair in _maps)
        {
            AudioSource audio = pair.Value;
            if (audio != null)
            {
                if (audio.isPlaying)
                {
                    LinkedListNode<AudioSource> node = _used.Find(audio);

                    if (node != null)
                    {
                        audio.Stop();
                        reclaimAudioSource(node);
                    }
                }
            }
        }
    }

    public bool stop(string name)
    {
        AudioSource audio = null;
        // An unknown name leaves audio null and the method returns false; a null name makes
        // TryGetValue throw ArgumentNullException.
        _maps.TryGetValue(name, out audio);

        if (audio != null)
        {
            if (audio.isPlaying)
            {
                LinkedListNode<AudioSource> node = _used.Find(audio);
                if (node != null)
                {
                    audio.Stop();
                    reclaimAudioSource(node);
                    return true;
                }
            }
        }

        return false;
    }
}
