/*
 * Keeps one audio manager alive across scene loads and plays clips by name. Awake wraps every
 * AudioClip under the Resources path "audio/" with its name. PlayAudioClip reuses an idle
 * AudioSource on this object, or adds one, and scales volume by globalVolume. StopPlayingClip and
 * GetClip search those same sources by clip name.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioClipObject
{
    public AudioClip clip;
    public string name;

    public AudioClipObject(AudioClip clip)
    {
        this.clip = clip;
        this.name = clip.name;
    }
}

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    private AudioSource audioSource;

    public AudioClip[] audioClips;
    public List<AudioClipObject> audioClipObjects = new List<AudioClipObject>();

    public float globalVolume;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        RegisterAllSounds();
        globalVolume = 0.5f;

        // A later copy, such as one from reloading a scene that holds a manager, destroys itself
        // so the first object stays as instance.
        if (instance == null)
        {
            instance = this;
        }
        else {
            Destroy(gameObject); // cant have multiple manager objs!
        }
    }

    public void RegisterAllSounds()
    {
        audioClips = Resources.LoadAll<AudioClip>("audio/");
        foreach (var clip in audioClips)
        {
            AudioClipObject clipObject = new AudioClipObject(clip);
            audioClipObjects.Add(clipObject);
        }
    }

    public void PlayAudioClip(string clipName, float volume, float pitch)
    {
        // Sources are pooled: the first non-playing source is reused, otherwise a new one is
        // added, so overlapping sounds each get their own source.
        audioSource = System.Array.Find(GetComponents<AudioSource>(), source => !source.isPlaying) ?? gameObject.AddComponent<AudioSource>();
        audioSource.clip = audioClipObjects.Find(AudioClipObject => AudioClipObject.name == clipName).clip;
        // The final volume is the requested volume times globalVolume; for example, 0.35 × 0.5 =
        // 0.175.
        audioSource.volume = volume * globalVolume;
        audioSource.pitch = pitch;
        audioSource.Play();
    }

    public void StopPlayingClip(string clipName) 
    {
        foreach (var source in GetComponents<AudioSource>())
        {
            if (source.clip.name == clipName) {
                source.Stop();
            }
        }
    }

    public AudioSource GetClip(string clipName)
    {
        foreach (var source in GetComponents<AudioSource>())
        {
            // Requiring isPlaying means a finished source that still holds the clip is not
            // returned.
            if (source.clip.name == clipName && source.isPlaying)
            {
                return source;
            }
        }

        return null;
    }

}
