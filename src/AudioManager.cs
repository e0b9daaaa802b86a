/*
 * Plays looping background tracks loaded from Resources as "Music/Music" plus a number from 1 to
 * 4, and plays one-shot effects through a separate source. Startup has to run before any music
 * call: it makes both music sources ignore the listener's volume and pause, so SoundVolume and
 * SoundMute affect only effects, and it sets up the active/inactive pair used by CrossFadeMusic
 * and StopMusic. A 90-second coroutine sets musicCount to 2, and the next PlayRandomMusic call
 * then fades in a different track. Until then, each call replays the current track from stopTime.
 * The _crossFading flag stops the MusicVolume setter from overwriting a fade in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour, IGameManager
{
    public ManagerStatus status { get; private set; }

    [SerializeField] private AudioSource soundSource;
    [SerializeField] private AudioSource music1Source;
    [SerializeField] private AudioSource music2Source;
    [SerializeField] private string menuMusic;

    private float _musicVolume;
    private AudioSource _activeMusic;
    private AudioSource _inactiveMusic;
    private bool _crossFading;

    private int musicNumber = 0;
    private float stopTime = 0;
    private int previousMusic;
    private int musicCount = 0;

    public float crossFadeRate = 1.5f;

    private void Start()
    {
        // The int overload of Random.Range excludes its upper bound, so this picks 1 to 4. Storing
        // the pick in previousMusic means the first change is always to a different track.
        musicNumber = Random.Range(1, 5);
        previousMusic = musicNumber;
        StartCoroutine(MusicChanger());
    }

    IEnumerator MusicChanger()
    {
        // The timer changes no music itself. It only marks the track as due, and PlayRandomMusic
        // acts on that at its next call.
        yield return new WaitForSeconds(90);
        musicCount = 2;
    }

    public void PlayRandomMusic()
    {
        if (musicCount >= 2)
        {
            stopTime = 0;
            musicCount = 0;
            // This redraws until the number differs from the last track. For example, with
            // previous 3, draws of 3 and then 1 end on 1.
            do
            {
                musicNumber = Random.Range(1, 5);
            } while (musicNumber == previousMusic);
            previousMusic = musicNumber;
            music1Source.time = 0;
            // While a fade is running, only the counters and track number are updated, and no clip
            // starts.
            if (!_crossFading)
            {
                // Re-reading the volume from GameController makes the fade target the current
                // setting.
                MusicVolume = GameController.Instance.MusicVolume;
                StartCoroutine(SingleFadeMusic(Resources.Load("Music/Music" + musicNumber) as AudioClip));
                StartCoroutine(MusicChanger());
            }
        }
        else
        {
            PlayMusic(Resources.Load("Music/Music" + musicNumber) as AudioClip);
        }
    }

    public void PlayMusic(AudioClip clip)
    {
        music1Source.clip = clip;
        music1Source.Play();
        // The time is set after Play so playback resumes at stopTime, which is reset to 0 whenever
        // a new track is chosen.
        music1Source.time = stopTime;
    }

    IEnumerator SingleFadeMusic(AudioClip clip)
    {
        _crossFading = true;
        music1Source.clip = clip;
        music1Source.volume = 0;
        music1Source.Play();

        // With the default rate, 1.5 times 0.2 is 0.3 volume per second, so fading from 0 to 1
        // takes about 3.3 seconds.
        float scaledRate = crossFadeRate * 0.2f;

        // When the target is below 0.1, the loop is skipped and the clip keeps playing at volume
        // 0.
        if (MusicVolume >= 0.1f)
        {
            while (music1Source.volume < MusicVolume)
            {
                music1Source.volume += scaledRate * Time.deltaTime;
                yield return null;
            }
        }

        _crossFading = false;
    }

    IEnumerator CrossFadeMusic(AudioClip clip)
    {
        stopTime = 0;
        _crossFading = true;

        _inactiveMusic.clip = clip;
        _inactiveMusic.volume = 0;
        _inactiveMusic.Play();

        // Both sources change by the same amount each frame, so the loop ends when the old source
        // reaches 0. At volume 1 and rate 1.5, that takes about 0.67 seconds.
        float scaledRate = crossFadeRate * _musicVolume;

        while (_activeMusic.volume > 0)
        {
            _activeMusic.volume -= scaledRate * Time.deltaTime;
            _inactiveMusic.volume += scaledRate * Time.deltaTime;

            yield return null;
        }

        // Swapping roles lets the next cross-fade start from the clip now playing. The new active
        // source snaps to exactly _musicVolume to remove frame overshoot.
        AudioSource temp = _activeMusic;

        _activeMusic = _inactiveMusic;
        _activeMusic.volume = _musicVolume;

        _inactiveMusic = temp;
        _inactiveMusic.Stop();

        _crossFading = false;
    }

    public void StopMusic()
    {
        stopTime = _activeMusic.time;
        _activeMusic.Stop();
        _inactiveMusic.Stop();
    }

    public float MusicVolume
    {
        get { return _musicVolume; }
        set
        {
            _musicVolume = value;
            // During a fade, the setter only stores the value, and the fade loop reads it as its
            // target.
            if (music1Source != null && !_crossFading)
            {
                music1Source.volume = _musicVolume;
                music2Source.volume = _musicVolume;
            }
        }
    }

    public bool MusicMute
    {
        get
        {
            if (music1Source != null)
            {
                return music1Source.mute;
            }
            return false;
        }
        set
        {
            if (music1Source != null)
            {
                music1Source.mute = value;
                music2Source.mute = value;
            }
        }
    }

    public void PlaySound(AudioClip clip)
    {
        soundSource.PlayOneShot(clip);
    }

    public float SoundVolume
    {
        // AudioListener.volume is global, but after Startup it no longer scales the music sources.
        get { return AudioListener.volume; }
        set { AudioListener.volume = value; }
    }

    public bool SoundMute
    {
        // Pausing the listener halts only sources that do not ignore listener pause, which here
        // means the effects source.
        get { return AudioListener.pause; }
        set { AudioListener.pause = value; }
    }

    public void Startup()
    {
        music1Source.ignoreListenerVolume = true;
        music2Source.ignoreListenerVolume = true;

        music1Source.ignoreListenerPause = true;
        music2Source.ignoreListenerPause = true;

        SoundVolume = 1;
        MusicVolume = 1;

        _activeMusic = music1Source;
        _inactiveMusic = music2Source;

        status = ManagerStatus.Started;
    }
}
