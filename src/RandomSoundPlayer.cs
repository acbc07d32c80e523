/*
 * Plays one random sound from the array, then after that clip's length raises the
 * random-sound-complete event and notifies the parent's MobBase.
 */
using UnityEngine;
using System;
using System.Collections;

public class RandomSoundPlayer : MonoBehaviour
{
    public AudioSource[] sounds;

    float duration;

    public void PlaySound()
    {
        System.Random rnd = new System.Random();
        // Next(n) returns an index from 0 to n-1, so any entry in the array can be picked.
        int rndIndex = rnd.Next(sounds.Length);
        duration = sounds[rndIndex].clip.length;
        StartCoroutine(PlayAndTrigger(sounds[rndIndex]));
    }

    IEnumerator PlayAndTrigger(AudioSource sound){
        sound.Play();
        yield return new WaitForSeconds(duration);
        EventManager.TriggerMobRandomSoundComplete();
        // Needs this object to have a parent that carries a MobBase.
        this.transform.parent.GetComponent<MobBase>().DonePlayingRandomSound();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
