using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the game's sounds and music. Sounds are the AudioSources under the "AudioParent" object,
/// each named after the sound ("ErrorAudio", "ReadyAudio"...). Music is a menu track and a fight
/// track, both under AudioParent too ("MenuMusic", "FightMusic").
/// </summary>
public class SoundControl : MonoBehaviour
{
    public bool musicToggle = true;
    public bool soundToggle = true;

    public Transform audioParent;

    private AudioSource curMusic;

    private Transform GetAudioParent()
    {
        if (audioParent == null)
        {
            GameObject go = GameObject.Find("AudioParent");
            if (go != null) audioParent = go.transform;
        }
        return audioParent;
    }

    private AudioSource FindAudio(string name)
    {
        Transform parent = GetAudioParent();
        if (parent == null) return null;
        Transform t = parent.FindChild(name);
        return t != null ? t.GetComponent<AudioSource>() : null;
    }

    public void PlaySound(string name)
    {
        if (!soundToggle) return;
        AudioSource source = FindAudio(name);
        if (source != null)
            source.Play();
    }

    /// <summary>
    /// _menu true plays the menu track, false the fight track.
    /// </summary>
    public void PlayMusic(bool _menu)
    {
        AudioSource next = _menu ? FindAudio("MenuMusic") : FindAudio("FightMusic");
        if (curMusic != null && curMusic != next)
            curMusic.Stop();
        curMusic = next;
        if (curMusic == null || !musicToggle) return;
        curMusic.loop = true;
        if (!curMusic.isPlaying)
        {
            curMusic.UnPause();
            if (!curMusic.isPlaying) curMusic.Play();
        }
    }

    public void StopMusic()
    {
        if (curMusic != null) curMusic.Stop();
    }

    public void PauseMusic()
    {
        if (curMusic != null) curMusic.Pause();
    }
}
