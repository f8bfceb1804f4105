/*
 * Crossfades two music tracks between day and night from the `dayNight` flag, carries the playback
 * position across when switching, and lowers both through a ducking target. It also plays
 * positioned sound effects through a pool of child AudioSources that reuses idle sources and grows
 * when all are busy. The first instance becomes `Instance`; later ones destroy their GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    public const float VOL_MAIN = 0.56f;
    public const float VOL_DIALOG = 0.45f;
    public const float VOL_TRANSITION_SPEED = 4f;

    public static AudioManager Instance;
    private List<AudioSource> sources = new List<AudioSource>();

    public AudioSource musicDay, musicNight;
    public DayNight dayNight;

    private bool wasDay = true;

    private float targetDayVol = 1;
    private float targetNightVol;
    private float targetVol;

    public AudioClip[] clips;

    private void Awake()
    {
        targetVol = VOL_MAIN;
        if (Instance != null)
            Destroy(gameObject);
        else
            Instance = this;
    }

    private void Update()
    {
        if(dayNight.IsDay)
        {
            targetDayVol = 1;
            targetNightVol = 0;

            if (!wasDay)
            {
                // Matching the playback time keeps the incoming track at the same point in the
                // music, so the crossfade does not jump.
                musicDay.time = musicNight.time;
                wasDay = true;
            }
        }
        else
        {
            targetDayVol = 0;
            targetNightVol = 1;

            if (wasDay)
            {
                musicNight.time = musicDay.time;
                wasDay = false;
            }
        }

        // Each frame moves the volume a fraction of the remaining gap: at 60 fps, t is about
        // 0.067, and once deltaTime reaches 0.25, t clamps to 1 and the volume snaps to target.
        musicDay.volume = Mathf.Lerp(musicDay.volume, targetVol * targetDayVol,
            Time.deltaTime* VOL_TRANSITION_SPEED);

        musicNight.volume = Mathf.Lerp(musicNight.volume, targetVol * targetNightVol,
            Time.deltaTime * VOL_TRANSITION_SPEED);
    }

    public void SetMusicDucking(bool state)
    {
        // Ducking changes only the shared scale, so the day and night fades keep working
        // underneath it.
        targetVol = state ? VOL_DIALOG : VOL_MAIN;
    }

    private AudioSource CreateNewSource()
    {
        var g = new GameObject("source");
        g.transform.parent = transform;

        g.AddComponent<AudioSource>();
        sources.Add(g.GetComponent<AudioSource>());

        return g.GetComponent<AudioSource>();
    }

    private AudioSource GetAvailableAudioSource()
    {
        var availableSources = new List<AudioSource>();

        foreach (var source in sources)
        {
            if (!source.isPlaying) availableSources.Add(source);
        }

        // The pool never shrinks, so it grows to the peak number of overlapping sounds.
        if (availableSources.Count > 0)
            return availableSources[0];

        return CreateNewSource();
    }

    public void PlaySound(AudioClip clip, Vector3 pos, float vol = 1)
    {
        var source = GetAvailableAudioSource();
        source.transform.position = pos;

        source.clip = clip;
        source.volume = vol;
        source.Play();
    }

    public void PlaySound(string sound, Vector3 pos, float vol = 1)
    {
        var clip = GetClip(sound);
        PlaySound(clip, pos, vol);
    }

    private AudioClip GetClip(string clipName)
    {
        foreach(var c in clips)
        {
            // The first clip whose asset name matches wins; with no match, null is returned and
            // played as the clip.
            if (c.name == clipName)
                return c;
        }

        return null;
    }
}
