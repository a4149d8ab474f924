/*
 * Provides match commentary by queueing and playing audio clips. Each Word ties comma-separated
 * clip names to a Situation. Say_Word picks a random matching word and appends its names to the
 * Says queue, and Reporter's PlayToSpick coroutine plays that queue in order, waiting for each
 * clip to finish. SCORESTSTE reads the last ball state and action from Game_handlr to choose what
 * to say when a rally ends. Init fills the vocabulary one frame after Start, so requests made
 * before then find no words.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = System.Object;

/// <summary>
/// One commentary line: WordText holds clip names separated by commas, and SaySituation is the
/// moment it fits.
/// </summary>
[System.Serializable]
public class Word
{
    public string WordText;
    public Situation SaySituation;
    public Word(string txt, Situation ST)
    {
        WordText = txt;
        SaySituation = ST;
    }
    /// <summary>
    /// Splits on ',' without trimming, so "A, B" gives "A" and " B". The second would only match a
    /// clip whose name starts with a space.
    /// </summary>
    public string[] SplitWord()
    {

        return WordText.Split(',');
    }
}
/// <summary>
/// Holds the commentary state. Says is a first-in, first-out queue of clip names, Vocabulary holds
/// the phrases, AS plays them, and All_Word_Sound holds fixed clips looked up by name. As a
/// serialized class, any entries set in the Inspector stay in Vocabulary, and Init adds to them.
/// </summary>
[System.Serializable]
public class ReportCtrl
{
    public List<string> Says = new List<string>();
    public List<Word> Vocabulary = new List<Word>();
    public AudioSource AS;
    public AudioClip[] All_Word_Sound;

    /// <summary>
    /// Resolves one name to a clip. HP0–HP5 and AP0–AP5 pick the CallSound of that TeamPlayer entry
    /// in Game_handlr's home or away team. The same names ending in H pick HCallSound instead. Any
    /// other name is searched in All_Word_Sound by clip name, and the result is null when nothing
    /// matches.
    /// </summary>
    public AudioClip Find_Voice(string S)
    {

        AudioClip A = new AudioClip();
        A = null;
        if (S == "HP0")
        {
            A = Game_handlr.Ins.HomeTeam.MyTeam.TeamPlayer[0].CallSound;
        }
        else if (S == "HP1")
        {
            A = Game_handlr.Ins.HomeTeam.MyTeam.TeamPlayer[1].CallSound;
        }
        else if (S == "HP2")
        {
            A = Game_handlr.Ins.HomeTeam.MyTeam.TeamPlayer[2].CallSound;
        }
        else if (S == "HP3")
        {
            A = Game_handlr.Ins.HomeTeam.MyTeam.TeamPlayer[3].CallSound;
        }
        else if (S == "HP4")
        {
            A = Game_handlr.Ins.HomeTeam.MyTeam.TeamPlayer[4].CallSound;
        }
        else if (S == "HP5")
        {
            A = Game_handlr.Ins.HomeTeam.MyTeam.TeamPlayer[5].CallSound;
        }
        else if (S == "AP0")
        {
            A = Game_handlr.Ins.AwayTeam.MyTeam.TeamPlayer[0].CallSound;
        }
        else if (S == "AP1")
        {
            A = Game_handlr.Ins.AwayTeam.MyTeam.TeamPlayer[1].CallSound;
        }
        else if (S == "AP2")
        {
            A = Game_handlr.Ins.AwayTeam.MyTeam.TeamPlayer[2].CallSound;
        }
        else if (S == "AP3")
        {
            A = Game_handlr.Ins.AwayTeam.MyTeam.TeamPlayer[3].CallSound;
        }
        else if (S == "AP4")
        {
            A = Game_handlr.Ins.AwayTeam.MyTeam.TeamPlayer[4].CallSound;
        }
        else if (S == "AP5")
        {
            A = Game_handlr.Ins.AwayTeam.MyTeam.TeamPlayer[5].CallSound;
        }
        else if (S == "AP0H")
        {
            A = Game_handlr.Ins.AwayTeam.MyTeam.TeamPlayer[0].HCallSound;
        }
        else if (S == "AP1H")
        {
            A = Game_handlr.Ins.AwayTeam.MyTeam.TeamPlayer[1].HCallSound;
        }
        else if (S == "AP2H")
        {
            A = Game_handlr.Ins.AwayTeam.MyTeam.TeamPlayer[2].HCallSound;
        }
        else if (S == "AP3H")
        {
            A = Game_handlr.Ins.AwayTeam.MyTeam.TeamPlayer[3].HCallSound;
        }
        else if (S == "AP4H")
        {
            A = Game_handlr.Ins.AwayTeam.MyTeam.TeamPlayer[4].HCallSound;
        }
        else if (S == "AP5H")
        {
            A = Game_handlr.Ins.AwayTeam.MyTeam.TeamPlayer[5].HCallSound;
        }
        else if (S == "HP0H")
        {
            A = Game_handlr.Ins.HomeTeam.MyTeam.TeamPlayer[0].HCallSound;
        }
        else if (S == "HP1H")
        {
            A = Game_handlr.Ins.HomeTeam.MyTeam.TeamPlayer[1].HCallSound;
        }
        else if (S == "HP2H")
        {
            A = Game_handlr.Ins.HomeTeam.MyTeam.TeamPlayer[2].HCallSound;
        }
        else if (S == "HP3H")
        {
            A = Game_handlr.Ins.HomeTeam.MyTeam.TeamPlayer[3].HCallSound;
        }
        else if (S == "HP4H")
        {
            A = Game_handlr.Ins.HomeTeam.MyTeam.TeamPlayer[4].HCallSound;
        }
        else if (S == "HP5H")
        {
            A = Game_handlr.Ins.HomeTeam.MyTeam.TeamPlayer[5].HCallSound;
        }
        else
        {
            // The loop does not stop at the first hit, so when two clips share a name the later
            // one in the array wins.
            for (int i = 0; i < All_Word_Sound.Length; i++)
            {
                if (All_Word_Sound[i].name == S)
                {
                    A = All_Word_Sound[i];
                }
            }
        }


        return A;
    }
    /// <summary>
    /// Keeps Vocabulary order and adds each word once, even if a situation appears twice in CurSit.
    /// An empty CurSit or no match gives an empty list. Example: CurSit [IN] returns IN_0, IN_1 and
    /// IN_2 as added by Init.
    /// </summary>
    public List<Word> FindVocabularyForSituation(List<Situation> CurSit)
    {
        List<Word> A = new List<Word>();
        for (int i = 0; i < Vocabulary.Count; i++)
        {
            bool ISUse = false;
            for (int j = 0; j < CurSit.Count; j++)
            {

                if (Vocabulary[i].SaySituation == CurSit[j])
                {
                    ISUse = true;
                }
            }
            if (ISUse)
            {
                A.Add(Vocabulary[i]);
            }
        }

        return A;
    }
    /// <summary>
    /// Picks one matching word with Random.Range(0, Count), whose upper bound is exclusive, and
    /// appends its split names after anything already queued. Returns false and queues nothing when
    /// no word matches.
    /// </summary>
    public bool Say_Word(List<Situation> CurSit)
    {
        List<Word> A = FindVocabularyForSituation(CurSit);
        if (A.Count > 0)
        {
            int r = Random.Range(0, A.Count);
            string[] S = A[r].SplitWord();
            for (int i = 0; i < S.Length; i++)
            {
                Says.Add(S[i]);
            }

            return true;
        }

        return false;
    }
}
public class Reporter : MonoBehaviour
{
    public ReportCtrl MyRep = new ReportCtrl();
    /// <summary>
    /// Handle of the running playback coroutine. Keeping it lets a new start stop the old one, so
    /// only one loop drains Says.
    /// </summary>
    Coroutine Speaking;
    /// <summary>
    /// Plays the queue from the front: the head clip is assigned, played and removed, then the loop
    /// waits the clip's length in seconds plus one frame. A null clip is not waited on, so an
    /// unknown name costs only a frame. Names added during the run are played in the same run, and
    /// the loop ends once Says is empty.
    /// </summary>
    IEnumerator PlayToSpick()
    {
        while (MyRep.Says.Count > 0)
        {
            MyRep.AS.clip = MyRep.Find_Voice(MyRep.Says[0]);
            MyRep.AS.Play();
            MyRep.Says.RemoveAt(0);
            if (MyRep.AS.clip != null)
            {
                yield return new WaitForSeconds(MyRep.AS.clip.length);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Without append, Random.Range(0, 3) yields 0, 1 or 2, so the reporter speaks about two times
    /// in three, and only when the source is silent. With append, the words are always queued, even
    /// over current speech.
    /// </summary>
    public void SpickAboutSituation(List<Situation> CurSit, bool append)
    {
        if (Random.Range(0, 3) < 2 || append)
        {

            if (!MyRep.AS.isPlaying || append)
            {
                MyRep.Say_Word(CurSit);

                // A coroutine is started only when nothing is playing. Otherwise the new names
                // stay in Says for the playback already under way.
                if (!MyRep.AS.isPlaying)
                {
                    if (Speaking != null) StopCoroutine(Speaking);
                    Speaking = StartCoroutine(PlayToSpick());
                }
            }
        }
    }
    /// <summary>
    /// Chooses commentary for how a rally ended, always with append so it is never skipped. Out
    /// gives Out_SRV after a WaveServicing action and OUT otherwise. PithA and PithB use
    /// CheckCourtA or CheckCourtB, giving In_SRV or IN when true and fail when false. Any other
    /// LastBallSate says nothing.
    /// </summary>
    public void SCORESTSTE()
    {
        List<Situation> Sits;
        if (Game_handlr.Ins.LastBallSate == BallState.Out)
        {
            if (Game_handlr.Ins.lastacton == TeamState_Action.WaveServicing)
            {
                Sits = new List<Situation>();
                Sits.Add(Situation.Out_SRV);
                SpickAboutSituation(Sits, true);
            }
            else
            {
                Sits = new List<Situation>();
                Sits.Add(Situation.OUT);
                SpickAboutSituation(Sits, true);
            }

        }
        else if (Game_handlr.Ins.LastBallSate == BallState.PithA)
        {
            bool IsForHome = CheckCourtA();
            if (IsForHome)
            {
                if (Game_handlr.Ins.lastacton == TeamState_Action.WaveServicing)
                {
                    Sits = new List<Situation>();
                    Sits.Add(Situation.In_SRV);
                    SpickAboutSituation(Sits, true);
                }
                else
                {
                    Sits = new List<Situation>();
                    Sits.Add(Situation.IN);
                    SpickAboutSituation(Sits, true);
                }
            }
            else
            {
                Sits = new List<Situation>();
                Sits.Add(Situation.fail);
                SpickAboutSituation(Sits, true);
            }

        }
        else if (Game_handlr.Ins.LastBallSate == BallState.PithB)
        {
            bool IsForAway = CheckCourtB();
            if (IsForAway)
            {
                if (Game_handlr.Ins.lastacton == TeamState_Action.WaveServicing)
                {
                    Sits = new List<Situation>();
                    Sits.Add(Situation.In_SRV);
                    SpickAboutSituation(Sits, true);
                }
                else
                {
                    Sits = new List<Situation>();
                    Sits.Add(Situation.IN);
                    SpickAboutSituation(Sits, true);
                }
            }
            else
            {
                Sits = new List<Situation>();
                Sits.Add(Situation.fail);
                SpickAboutSituation(Sits, true);
            }

        }
    }

    /// <summary>
    /// Compares which team holds CourtA with LastTouthBallTeam. With Home on CourtA, the result is
    /// true only if the last touch was not HomeTeam. With Away on CourtA, it is true only if Home
    /// touched last. So it is true when the last touch came from the team not on CourtA, and false
    /// if neither team is on CourtA.
    /// </summary>
    public bool CheckCourtA()
    {
        bool CanTalkForHome = false;
        if (Game_handlr.Ins.HomeTeam.MyTeam.MyCourt == PlayCourt.CourtA)
        {
            if (Game_handlr.Ins.LastTouthBallTeam == TeamName.HomeTeam)
            {
                CanTalkForHome = false;
            }
            else
            {
                CanTalkForHome = true;
            }
        }
        else if (Game_handlr.Ins.AwayTeam.MyTeam.MyCourt == PlayCourt.CourtA)
        {
            if (Game_handlr.Ins.LastTouthBallTeam == TeamName.HomeTeam)
            {
                CanTalkForHome = true;
            }
            else
            {
                CanTalkForHome = false;
            }
        }

        return CanTalkForHome;
    }
    /// <summary>
    /// The opposite rule: true when the last touch came from the team on CourtA. For example, Home
    /// on CourtA with Home touching last gives true. It is still false when neither team is on
    /// CourtA.
    /// </summary>
    public bool CheckCourtB()
    {
        bool CanTalkForAway = false;
        if (Game_handlr.Ins.HomeTeam.MyTeam.MyCourt == PlayCourt.CourtA)
        {
            if (Game_handlr.Ins.LastTouthBallTeam == TeamName.HomeTeam)
            {
                CanTalkForAway = true;
            }
            else
            {
                CanTalkForAway = false;
            }
        }
        else if (Game_handlr.Ins.AwayTeam.MyTeam.MyCourt == PlayCourt.CourtA)
        {
            if (Game_handlr.Ins.LastTouthBallTeam == TeamName.HomeTeam)
            {
                CanTalkForAway = false;
            }
            else
            {
                CanTalkForAway = true;
            }
        }

        return CanTalkForAway;
    }
    /// <summary>
    /// The AudioSource must be on the same GameObject. Init then runs as a coroutine, so the
    /// vocabulary is ready from the next frame.
    /// </summary>
    void Start()
    {
        MyRep.AS = GetComponent<AudioSource>();

        StartCoroutine(Init());
    }

    public void DisRep()
    {
    }
    /// <summary>
    /// Empties the queue of pending names. A clip already playing and the running coroutine are
    /// left alone, and the loop ends at its next check.
    /// </summary>
    public void EnRep()
    {
        MyRep.Says.Clear();
    }
    /// <summary>
    /// Waits one frame, then appends the built-in phrases, each a single clip name, so Say_Word
    /// queues one clip per pick. Running it twice would add every word twice and double its weight
    /// in the random choice.
    /// </summary>
    public IEnumerator Init()
    {
        yield return null;
        MyRep.Vocabulary.Add(new Word("start_1", Situation.GOD));
        MyRep.Vocabulary.Add(new Word("start_2", Situation.GOD));
        MyRep.Vocabulary.Add(new Word("start_3_1", Situation.Hello));
        MyRep.Vocabulary.Add(new Word("start_5", Situation.Hello));
        MyRep.Vocabulary.Add(new Word("start_55", Situation.Hello));
        MyRep.Vocabulary.Add(new Word("start_4_1", Situation.frendlyHello));


        MyRep.Vocabulary.Add(new Word("start_13", Situation.StartGame));
        MyRep.Vocabulary.Add(new Word("start_10", Situation.StartGame));
        MyRep.Vocabulary.Add(new Word("start_8", Situation.StartGame));
        MyRep.Vocabulary.Add(new Word("start_7", Situation.StartGame));

        MyRep.Vocabulary.Add(new Word("OUT_SRV_0", Situation.Out_SRV));
        MyRep.Vocabulary.Add(new Word("OUT_SRV_1", Situation.Out_SRV));
        MyRep.Vocabulary.Add(new Word("OUT_SRV_3", Situation.Out_SRV));
        MyRep.Vocabulary.Add(new Word("OUT_SRV_4", Situation.Out_SRV));
        MyRep.Vocabulary.Add(new Word("OUT_SRV_5", Situation.Out_SRV));
        MyRep.Vocabulary.Add(new Word("OUT_SRV_6", Situation.Out_SRV));
        MyRep.Vocabulary.Add(new Word("OUT_SRV_7", Situation.Out_SRV));

        MyRep.Vocabulary.Add(new Word("P_SRV_0", Situation.P_SRV));
        MyRep.Vocabulary.Add(new Word("P_SRV_1", Situation.P_SRV));

        MyRep.Vocabulary.Add(new Word("Point_SRV_0", Situation.In_SRV));
        MyRep.Vocabulary.Add(new Word("Point_SRV_1", Situation.In_SRV));
        MyRep.Vocabulary.Add(new Word("Point_SRV_2", Situation.In_SRV));
        MyRep.Vocabulary.Add(new Word("Point_SRV_3", Situation.In_SRV));
        MyRep.Vocabulary.Add(new Word("Point_SRV_4", Situation.In_SRV));
        MyRep.Vocabulary.Add(new Word("Point_SRV_5", Situation.In_SRV));
        MyRep.Vocabulary.Add(new Word("Point_SRV_6", Situation.In_SRV));
        MyRep.Vocabulary.Add(new Word("Point_SRV_7", Situation.In_SRV));


        MyRep.Vocabulary.Add(new Word("SEND_SRV_0", Situation.Send_SRV));
        MyRep.Vocabulary.Add(new Word("SEND_SRV_1", Situation.Send_SRV));
        MyRep.Vocabulary.Add(new Word("SEND_SRV_2", Situation.Send_SRV));

        MyRep.Vocabulary.Add(new Word("BAD_RSV_0", Situation.Bad_RSV));
        MyRep.Vocabulary.Add(new Word("BAD_RSV_1", Situation.Bad_RSV));
        MyRep.Vocabulary.Add(new Word("GOD_RSV_0", Situation.Good_RSV));
        MyRep.Vocabulary.Add(new Word("GOD_RSV_1", Situation.Good_RSV));
        MyRep.Vocabulary.Add(new Word("GOD_RSV_2", Situation.Good_RSV));
        MyRep.Vocabulary.Add(new Word("TRUE_RSV_0", Situation.True_RSV));
        MyRep.Vocabulary.Add(new Word("TRUE_RSV_1", Situation.True_RSV));

        MyRep.Vocabulary.Add(new Word("GOD_PASS_1", Situation.Good_Pass));
        MyRep.Vocabulary.Add(new Word("GOD_PASS_2", Situation.Good_Pass));
        MyRep.Vocabulary.Add(new Word("GOD_PASS_3", Situation.Good_Pass));
        MyRep.Vocabulary.Add(new Word("PASS_0", Situation.Pass));
        MyRep.Vocabulary.Add(new Word("PASS_1", Situation.Pass));
        MyRep.Vocabulary.Add(new Word("PASS_2", Situation.Pass));
        MyRep.Vocabulary.Add(new Word("PAYP_PASS_0", Situation.Payp_Pass));
        MyRep.Vocabulary.Add(new Word("PAYP_PASS_1", Situation.Payp_Pass));
        MyRep.Vocabulary.Add(new Word("SPEED_PASS_0", Situation.Speed_pass));
        MyRep.Vocabulary.Add(new Word("SPEED_PASS_1", Situation.Speed_pass));
        MyRep.Vocabulary.Add(new Word("SPEED_PASS_2", Situation.Speed_pass));
        MyRep.Vocabulary.Add(new Word("SIDE_PASS_0", Situation.Side_Pass));
        MyRep.Vocabulary.Add(new Word("LOW_PASS_1", Situation.Low_Pass));


        MyRep.Vocabulary.Add(new Word("GOOD_SPK_2", Situation.Good_Pass));
        MyRep.Vocabulary.Add(new Word("FAST_SPK_0", Situation.Fast_SPk));
        MyRep.Vocabulary.Add(new Word("FAST_SPK_1", Situation.Fast_SPk));
        MyRep.Vocabulary.Add(new Word("FAST_SPK_2", Situation.Fast_SPk));
        MyRep.Vocabulary.Add(new Word("JAKHALI_SPK_0", Situation.Jakhali_Spk));
        MyRep.Vocabulary.Add(new Word("JAKHALI_SPK_1", Situation.Jakhali_Spk));
        MyRep.Vocabulary.Add(new Word("JAKHALI_SPK_2", Situation.Jakhali_Spk));
        MyRep.Vocabulary.Add(new Word("SLOW_SPK_0", Situation.Slow_SPK));
        MyRep.Vocabulary.Add(new Word("SPK_0", Situation.SPK));

        MyRep.Vocabulary.Add(new Word("BLK_0", Situation.BLK));
        MyRep.Vocabulary.Add(new Word("BLK_1", Situation.BLK));
        MyRep.Vocabulary.Add(new Word("BLK_2", Situation.BLK));
        MyRep.Vocabulary.Add(new Word("BLK_3", Situation.BLK));
        MyRep.Vocabulary.Add(new Word("BLK_4", Situation.BLK));
        MyRep.Vocabulary.Add(new Word("BLK_5", Situation.BLK));
        MyRep.Vocabulary.Add(new Word("BLK_6", Situation.BLK));
        MyRep.Vocabulary.Add(new Word("GOD_BLK_0", Situation.Good_Blk));
        MyRep.Vocabulary.Add(new Word("GOD_BLK_1", Situation.Good_Blk));
        MyRep.Vocabulary.Add(new Word("GOD_BLK_2", Situation.Good_Blk));
        MyRep.Vocabulary.Add(new Word("GOD_BLK_3", Situation.Good_Blk));
        MyRep.Vocabulary.Add(new Word("GOD_BLK_4", Situation.Good_Blk));

        MyRep.Vocabulary.Add(new Word("END_0", Situation.EndSet));
        MyRep.Vocabulary.Add(new Word("END_1", Situation.EndSet));
        MyRep.Vocabulary.Add(new Word("END_2", Situation.EndSet));
        MyRep.Vocabulary.Add(new Word("END_3", Situation.EndSet));

        MyRep.Vocabulary.Add(new Word("IN_0", Situation.IN));
        MyRep.Vocabulary.Add(new Word("IN_1", Situation.IN));
        MyRep.Vocabulary.Add(new Word("IN_2", Situation.IN));

        MyRep.Vocabulary.Add(new Word("OUT_0", Situation.OUT));
        MyRep.Vocabulary.Add(new Word("OUT_1", Situation.OUT));

        MyRep.Vocabulary.Add(new Word("Fail_0", Situation.fail));
        MyRep.Vocabulary.Add(new Word("Fail_1", Situation.fail));
        MyRep.Vocabulary.Add(new Word("Fail_2", Situation.fail));
        MyRep.Vocabulary.Add(new Word("Fail_3", Situation.fail));
        MyRep.Vocabulary.Add(new Word("Fail_4", Situation.fail));

        yield return null;
    }
}
