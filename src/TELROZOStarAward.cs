/*
 * Plays the earned-star animations one after another for the victory screen. Receive adds a star
 * to a static queue and starts it if no star is busy. OnStarSettled removes the finished head,
 * starts the next star, or marks the stars completed when the queue is empty. The queue and busy
 * flag are static, so every star shares them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TELROZOStarAward : MonoBehaviour
{
    public static bool busy;
    public Animator animator;
    public GameObject star_full;
    public GameObject sun_beam;
    public float sunburst_fade_speed = .5f;
    public string star_sound = "STARSTOMPER";
    public TELROZOLevelVictory victory_screen;

    public static List<TELROZOStarAward> cueue = null;

    private AudioSource audiosource;

    void Start()
    {
        victory_screen.stars_completed = false;
        if (null == cueue)
            cueue = new List<TELROZOStarAward>();
        audiosource = GetComponent<AudioSource>();
        audiosource.clip = TELROZOAudioLoader.Instance.GetSelectedTrack(star_sound);
        audiosource.volume = DB.AUDIO[star_sound].volume * Inventory.SFXVolume;

        sun_beam.transform.localScale = Vector3.one * 1.2f;
    }

    void OnStamped()
    {
    }

    public void Receive()
    {
        cueue.Add(this);
        if (!busy)
            SpawnStar();
    }

    public void SpawnStar()
    {
        busy = true;
        animator.enabled = true;
        star_full.SetActive(true);
        sun_beam.SetActive(true);
        audiosource.Play();
    }

    /// <summary>
    /// Assumes the head of the queue is this star, since it removes index 0.
    /// </summary>
    public void OnStarSettled()
    {
        StartCoroutine(ScaleDownSunBeam());
        busy = false;
        cueue.RemoveAt(0);

        if (cueue.Count > 0)
            cueue[0].SpawnStar();
        else
            victory_screen.stars_completed = true;
    }

    /// <summary>
    /// Shrinks the beam's x and y by speed * deltaTime each frame and clamps at zero, e.g. from 1.2
    /// at 0.5 per second it takes about 2.4 s.
    /// </summary>
    IEnumerator ScaleDownSunBeam()
    {
        Vector3 current = sun_beam.transform.localScale;
        do
        {
            float amt = sunburst_fade_speed * Time.deltaTime;
            current.x -= amt;
            current.y -= amt;
            if (current.x < 0)
            {
                current = new Vector3(0, 0, 1);
            }

            sun_beam.transform.localScale = current;
            yield return 1;
        } while (current.x > 0);
    }

}
