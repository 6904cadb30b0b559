using UnityEngine;

/// <summary>
/// Plays the looping background music on one source and the sound effects on another; each stays
/// silent while its toggle is off.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    private AudioSource audioSourceBG;
    private AudioSource audioSourceFX;
    private bool isSoundBG = true;
    private bool isSoundFX = true;

    protected override void Awake()
    {
        base.Awake();

        audioSourceBG = gameObject.AddComponent<AudioSource>();
        audioSourceBG.loop = true;
        audioSourceFX = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// null stops the music.
    /// </summary>
    public void PlaySoundBG(AudioClip clip)
    {
        audioSourceBG.Stop();
        audioSourceBG.clip = clip;
        if (clip != null)
        {
            audioSourceBG.Play();
        }
    }

    public void PlaySFX(AudioClip clip)
    {
        if (isSoundFX && clip != null)
        {
            audioSourceFX.PlayOneShot(clip);
        }
    }

    public bool GetSoundBG()
    {
        return isSoundBG;
    }

    public void SetSoundBG(bool isOn)
    {
        isSoundBG = isOn;
        audioSourceBG.mute = !isOn;
    }

    public bool GetSoundFX()
    {
        return isSoundFX;
    }

    public void SetSoundFX(bool isOn)
    {
        isSoundFX = isOn;
        audioSourceFX.mute = !isOn;
    }
}
