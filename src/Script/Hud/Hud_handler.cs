/*
 * Keeps three HUD icons (a selection marker, a hitter marker and a progress bar) over transforms
 * handed in by other code. Each Show method stores the target transform, activates the icon and
 * raises a flag. Each Hide method deactivates the icon and clears the flag. Update moves every
 * flagged icon to its target plus an offset each frame. Awake publishes the instance through INS
 * and hides all three icons, so Show calls must come after it.
 */
using UnityEngine;
using UnityEngine.UI;
public class Hud_handler : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so if several instances exist, the last one to wake wins.
    /// </summary>
    public static Hud_handler INS;
    public Transform Ball_Fall_Pos;

    #region selPlayer
    public bool start_selplayer = false;
    Transform SelectPlayer;
    public Image SelectPlayer_ico;
    #endregion
    #region Hiter
    public   bool start_Hiter = false;
    Transform TargerHiter;
    public Image Hiter_ico;
    #endregion
    #region PgBar
    Transform PgBar_Targer;
    public Image PgBar_obj;
    public Image PgBar_fill;
    public bool PgBar;
    /// <summary>
    /// Offset from the bar's target, chosen by court side in Show_PgBar.
    /// </summary>
    Vector3 PGBarDiif = new Vector3();
    #endregion
    public void Show_SelectPlayer(Transform t) {
        SelectPlayer = t;
        SelectPlayer_ico.gameObject.SetActive(true);
        start_selplayer = true;
    }
    public void Hide_SelectPlayer() {
        SelectPlayer_ico.gameObject.SetActive(false);
        start_selplayer = false;
    }
    public void Show_Target_Hiter(Transform t) {
        TargerHiter = t;
        Hiter_ico.gameObject.SetActive(true);
        start_Hiter = true;
    }
    public void Hide_Target_Hiter() {
        Hiter_ico.gameObject.SetActive(false);
        start_Hiter = false;
    }
    public void Show_PgBar(Transform t,PlayCourt PlayZoneA) {
        if (!Game_handlr.Ins.PlayerTeam.AutoController) {
            PgBar_Targer = t;
            PgBar_obj.gameObject.SetActive(true);
            PgBar = true;
            // Each show restarts the bar empty.
            PgBar_fill.fillAmount = 0;
            // The selection marker follows the same transform as the bar.
            Show_SelectPlayer(t);
            if (PlayZoneA == PlayCourt.CourtA) {
                // CourtA puts the bar 0.75 units to the left; the other side puts it 0.75 to the
                // right, both 1.5 units up.
                PGBarDiif = new Vector3(-0.75f, 1.5f, 0);
            } else {
                PGBarDiif = new Vector3(0.75f, 1.5f, 0);
            }
        }
        else {
            // For an auto-controlled team the bar is hidden, but a selection marker shown earlier
            // stays visible.
            Hide_PgBar();
        }
        
        
    }
    public void Hide_PgBar() {
        PgBar_obj.gameObject.SetActive(false);
        PgBar = false;
    }

    public void Awake() {
        INS = this;
        Hide_Target_Hiter();
        Hide_PgBar();
        Hide_SelectPlayer();
    }
    /// <summary>
    /// The flags gate each move, because a target is only set by its Show call; hiding leaves the
    /// old target stored but unused.
    /// </summary>
    void Update() {
        if(start_Hiter)
        Hiter_ico.transform.position = TargerHiter.position+Vector3.up*3;
        if (PgBar)
            PgBar_obj.transform.position = PgBar_Targer.position + PGBarDiif;
        if (start_selplayer)
        SelectPlayer_ico.transform.position = SelectPlayer.position + Vector3.up * 0.1f;
    }
}
