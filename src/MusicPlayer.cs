/*
 * Switches music on the sunrise and sunset events and starts with night music in Awake. Sunrise
 * plays the day intro, and a coroutine waits for the intro clip's length before starting the day
 * loop. Sunset cancels that wait and stops all day audio, and Update restarts the night loop
 * whenever nothing is playing.
 */
using System.Collections;
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    public AudioSource dayIntro;
    public AudioSource dayLoop;
    public AudioSource nightLoop;
    float dayIntroDuration;

    private void Awake()
    {
        EventManager.SubscribeSunrise(PlayDayMusic);
        EventManager.SubscribeSunset(PlayNightMusic);
        dayIntroDuration = dayIntro.clip.length;
        PlayNightMusic();
    }

    private void OnDestroy()
    {
        EventManager.UnsubscribeSunrise(PlayDayMusic);
        EventManager.UnsubscribeSunset(PlayNightMusic);
    }

    void PlayDayMusic()
    {
        nightLoop.Stop();
        dayIntro.Play();
        StartCoroutine(HandleDayMusic());
    }

    void PlayNightMusic()
    {
        // Cancels any pending HandleDayMusic, so the day loop cannot start after the night music.
        StopAllCoroutines();
        dayIntro.Stop();
        dayLoop.Stop();
        nightLoop.Play();
    }

    // Use this for initialization
    void Start()
    {

    }

    IEnumerator HandleDayMusic()
    {
        dayIntro.Play();
        yield return new WaitForSeconds(dayIntroDuration);
        nightLoop.Stop();
        dayLoop.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if (!dayIntro.isPlaying && !dayLoop.isPlaying && !nightLoop.isPlaying)
        {
            nightLoop.Play();
        }
    }
}
