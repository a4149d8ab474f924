using UnityEngine;

public class SuporterController : MonoBehaviour
{
    public enum Suport_ScoreType { MyTeam, MyTeam_Final, OppTeam, OppTeam_Final }
    public static SuporterController INS;
    public Animator Fans;
    public AudioSource Audio;
    public AudioClip[] Sounds;          //به ترتیب Suport_ScoreType و آخری برای دریافت خوب

    void Awake()
    {
        INS = this;
    }
    public void Support(Suport_ScoreType T)
    {
        Play(T.ToString(), (int)T);
    }
    public void Support_Jav()
    {
        Play("Jav", 4);
    }
    void Play(string State, int S)
    {
        Fans.Play(State);
        Audio.clip = Sounds[S];
        Audio.Play();
    }
}
