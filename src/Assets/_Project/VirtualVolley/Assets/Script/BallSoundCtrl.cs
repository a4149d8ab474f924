/*
 * Plays ball sound effects through the one AudioSource on this object: each Play_ method picks a
 * random clip from its array, and assigning a new clip cuts off the one playing. INS and the
 * source are assigned in Start.
 */
using UnityEngine;

public class BallSoundCtrl : MonoBehaviour
{
    AudioSource Audios;
    public static BallSoundCtrl INS;

    #region Ballsound

    public AudioClip[] Serv;

    public AudioClip[] Resive;
    public AudioClip[] Pass;
    public AudioClip[] Spack;
    public AudioClip[] Black;
    public AudioClip[] Tor;
    public AudioClip[] Zamin;


    public void Play_Serv()
    {
        // Integer Random.Range excludes its upper bound, so every index is valid for a non-empty
        // array.
        Audios.clip = Serv[Random.Range(0, Serv.Length)];
        Audios.Play();
    }
    public void Play_Resive()
    {
        Audios.clip = Resive[Random.Range(0, Resive.Length)];
        Audios.Play();
    }
    public void Play_Pass()
    {
        Audios.clip = Pass[Random.Range(0, Pass.Length)];
        Audios.Play();
    }
    public void Play_Spack()
    {
        Audios.clip = Spack[Random.Range(0, Spack.Length)];
        Audios.Play();

    }
    public void Play_Black()
    {
        Audios.clip = Black[Random.Range(0, Black.Length)];
        Audios.Play();

    }
    public void Play_Tor()
    {
        // Only this method checks for an empty array; with no net clips it stays silent.
        if (Tor.Length > 0)
        {
            Audios.clip = Tor[Random.Range(0, Tor.Length)];
            Audios.Play();
        }
    }
    public void Play_Zamin()
    {
        Audios.clip = Zamin[Random.Range(0, Zamin.Length)];
        Audios.Play();

    }


    #endregion

    void Start()
    {
        INS = this;
        Audios = GetComponent<AudioSource>();
    }


    void Update()
    {

    }
}
