/*
 * Keeps the game's audio sources at the music and sound volumes held by AppController, and plays
 * or fades them. Music goes to the background and menu sources, sound to every other source. Awake
 * mutes background and menu so that Start, after restoring the background clip from PlayerPrefs,
 * can fade it in from silence over 2 seconds. Fades run as coroutines on this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using hdoplatform.domain;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// musicVolume, also the target of every fade-in, is refreshed by UpdateVolumes and
    /// LoadMaxVolume; soundVolume only by UpdateVolumes.
    /// </summary>
    private float musicVolume;
    private float soundVolume;

    public AudioSource BackgroundSource;
    public AudioSource MenuSource;
    public AudioSource MenuButonSource;
    public AudioSource HintSource;
    public AudioSource PenaltySource;
    public AudioSource FoundSource;
    public AudioSource ClickSource;
    public AudioSource RotateSource;

    public List<AudioSource> SpecificSource;

    private void Awake() {
        BackgroundSource.volume = 0;
        MenuSource.volume = 0;
    }

    private void Start()
    {
        UpdateVolumes();

        Debug.Log("BackgroundSourceClip: "+PlayerPrefs.GetString("BackgroundSourceClip"));
        if(PlayerPrefs.HasKey("BackgroundSourceClip"))
            BackgroundSource.clip = Resources.Load<AudioClip>(PlayerPrefs.GetString("BackgroundSourceClip"));

        StartCoroutine(fade(BackgroundSource, 0, musicVolume, 2));
    }

    private void OnApplicationQuit()
    {
        HdoUtils.HdoDebugOut("***** AudioManager:OnApplicationQuit");
        StopAllCoroutines();
    }

    /// <summary>
    /// Refreshes only the fade-in target, without changing any source's volume.
    /// </summary>
    public void LoadMaxVolume()
    {
        musicVolume = AppController.Instance.MusicVolume;
    }

    public void UpdateVolumes(){        
        musicVolume = AppController.Instance.MusicVolume;
        soundVolume = AppController.Instance.SoundVolume;

        if(null!=BackgroundSource)
            BackgroundSource.volume = musicVolume;
        if(null!=MenuSource)
            MenuSource.volume = musicVolume;

        if(null!=MenuButonSource)
            MenuButonSource.volume = soundVolume;
        if(null!=HintSource)
            HintSource.volume = soundVolume;
        if(null!=PenaltySource)
            PenaltySource.volume = soundVolume;
        if(null!=FoundSource)
            FoundSource.volume = soundVolume;
        if(null!=ClickSource)
            ClickSource.volume = soundVolume;
        if(null!=RotateSource)
            RotateSource.volume = soundVolume;
        if(SpecificSource.Count != 0){
            foreach(var specificSource in SpecificSource){
                specificSource.volume = soundVolume;
            }
        }
    }

    public void fadeIn(AudioSource source, float time, float delay = 0)
    {
        // Fades any source up to the music volume, starting from its volume now.
        StartCoroutine(fade(source, source.volume, musicVolume, time, delay));
    }

    public void fadeOut(AudioSource source, float time, float delay = 0)
    {
        // Stops every running fade on this component, not just one on this source, then fades only
        // a source that is playing and audible.
        StopAllCoroutines();
        if (source.volume != 0 && source.isPlaying)
        {
            StartCoroutine(fade(source, source.volume, 0, time, delay));
        }
    }

    private IEnumerator fade(AudioSource source, float fromVolume, float toVolume, float time, float delay = 0)
    {
        if (delay != 0)
        {
            yield return new WaitForSeconds(delay);
        }

        float elapsedTime = 0;
        source.volume = fromVolume;
        
        if (!source.isPlaying)
        {
            source.Play();
        }

        // Each frame lerps from the current volume, not fromVolume, with a growing fraction, so
        // the volume eases toward the target ahead of a straight line. The loop ends before the
        // fraction reaches 1, so a non-zero target is approached rather than set; a time of 0 or
        // less skips the loop.
        while (elapsedTime < time)
        {
            float newVolume = Mathf.Lerp(source.volume, toVolume, elapsedTime / time);
            source.volume = newVolume;

            elapsedTime += Time.deltaTime;

            yield return null;
        }

        if (toVolume == 0)
            source.Stop();
    }

    public void PlayMenuButton()
    {
        if (null != MenuButonSource) MenuButonSource.Play();
    }

    public void PlayHint()
    {
        if (null != HintSource) HintSource.Play();
    }

    public void PlayPenalty()
    {
        if (null != PenaltySource) PenaltySource.Play();
    }

    public void PlayFound()
    {
        if (null != FoundSource) FoundSource.Play();
    }

    public void PlayClick()
    {
        if (null != ClickSource) ClickSource.Play();
    }

    public void PlayRotate()
    {
        if (null != RotateSource) RotateSource.Play();
    }

    public void PlaySpecificSound(int index)
    {
        // Indexes at or past the list's count are ignored.
        if(SpecificSource.Count > index)
            SpecificSource[index].Play();
    }
}
