/*
 * Plays clips loaded from Resources under "Audio/" in two ways. PlayBg uses one looping background
 * source, created on its first call. PlaySound plays one-shot sounds on pooled AudioSource
 * components added to this object. It takes an idle source from the pool or adds a new one, and a
 * coroutine returns that source to the pool once the clip has had time to finish, so sounds that
 * overlap each get their own source.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : UnityDoDesSingle<AudioManager>
{
    /// <summary>
    /// Idle one-shot sources; a source is out of this list while it plays and Recycle adds it back.
    /// </summary>
    List<AudioSource> usableSource = new List<AudioSource>();
    AudioSource BgAudio;

    public void PlayBg(string bgname)
    {
        // The source is made on the first call; every call plays the clip it names.
        if (BgAudio == null)
        {
            BgAudio = gameObject.AddComponent<AudioSource>();
            BgAudio.loop = true;
            BgAudio.playOnAwake = true;
        }
        // Each call swaps the clip and restarts playback, even when the name is unchanged.
        BgAudio.clip = Resources.Load<AudioClip>("Audio/" + bgname);
        BgAudio.Play();
    }
    public void PauseBg() { if (BgAudio != null) { BgAudio.Pause(); } }

    public void SetBgVolume(float volume)
    {
        if (BgAudio != null)
        {
            BgAudio.volume = volume;
        }
    }

    public void PlaySound(string path)
    {
        var asource = GetUsableSource();
        var clip = Resources.Load<AudioClip>("Audio/" + path);
        asource.clip = clip;
        asource.Play();
        asource.loop = false;
        // Recycling waits exactly the clip length; a 1.5 s clip returns its source to the pool 1.5
        // s after it starts.
        StartCoroutine(Recycle(asource, clip.length));
    }
    System.Collections.IEnumerator Recycle(AudioSource clip, float time)
    {
        yield return new WaitForSeconds(time);
        clip.Stop();
        usableSource.Add(clip);
    }

    AudioSource GetUsableSource()
    {
        AudioSource a;
        if (usableSource.Count > 0)
        {
            a = usableSource[0];
            usableSource.Remove(a);
        }
        else
        {
            a = gameObject.AddComponent<AudioSource>();
        }
        return a;
    }
}
