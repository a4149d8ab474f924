/*
 * Plays a random clip from one of two arrays on the attached AudioSource. With PlayRandomeAutoPlay
 * set, PlaySound1 schedules itself again after the chosen clip's length, so random clips follow
 * one another without end.
 */
using UnityEngine;

public class SoundCtrl : MonoBehaviour
{
    public AudioClip[] Sounds1;
    public AudioClip[] Sounds2;
    AudioSource Audios;
    public bool PlayRandomeAutoPlay;
    public void PlaySound1()
    {
        Audios.clip = Sounds1[Random.Range(0, Sounds1.Length)];
        Audios.Play();
        if (PlayRandomeAutoPlay)
        {
            Invoke("PlaySound1", Audios.clip.length);
        }
    }
    public void PlaySound2()
    {
        Audios.clip = Sounds2[Random.Range(0, Sounds2.Length)];
        Audios.Play();
    }
    public void Start()
    {
        Audios = GetComponent<AudioSource>();
        if (PlayRandomeAutoPlay)
        {
            PlaySound1();
        }
    }

    void Update()
    {

    }
}
