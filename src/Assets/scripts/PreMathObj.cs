/*
 * Shows one customisation slot on the pre-match screen: stadium, ball, ball effect or kit. Draw
 * turns on only the Image that fits its type and fills it from the signed-in user's team data.
 * Clicking the slot opens the my-club selection node for the same type.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreMathObj : MonoBehaviour
{
    public myclubenode_type type;
    public Image Ball;
    public Image KitH;
    public Image KitA;
    public Image Arena;
    public Image Effect;

    /// <summary>
    /// Every sprite comes from MainMenuCtrl.Ins.user.teamdata, not from the teams handed to
    /// PreMatch. For a type outside the four branches nothing changes, and the images keep their
    /// previous state.
    /// </summary>
    public void Draw()
    {
        if (type == myclubenode_type.stadiom)
        {

            this.Arena.sprite = ResourceCtrl.Ins.
                GetArenaIcon(MainMenuCtrl.Ins.user.teamdata.stadiumid.ToString());
            this.Ball.gameObject.SetActive(false);
            this.KitH.gameObject.SetActive(false);
            this.KitA.gameObject.SetActive(false);
            this.Arena.gameObject.SetActive(true);
            this.Effect.gameObject.SetActive(false);
        }
        else if (type == myclubenode_type.ball)
        {
            this.Ball.sprite = ResourceCtrl.Ins.GetBallIcon(MainMenuCtrl.Ins.user.teamdata.ballid.ToString());
            this.Ball.gameObject.SetActive(true);
            this.KitH.gameObject.SetActive(false);
            this.KitA.gameObject.SetActive(false);
            this.Arena.gameObject.SetActive(false);
            this.Effect.gameObject.SetActive(false);

        }
        else if (type == myclubenode_type.balleffect)
        {
            this.Effect.sprite = ResourceCtrl.Ins.GetBallEffectIcon(MainMenuCtrl.Ins.user.teamdata.balleffect.ToString());
            this.Ball.gameObject.SetActive(false);
            this.KitH.gameObject.SetActive(false);
            this.KitA.gameObject.SetActive(false);
            this.Arena.gameObject.SetActive(false);
            this.Effect.gameObject.SetActive(true);

        }
        else if (type == myclubenode_type.kit)
        {
            this.KitH.sprite = ResourceCtrl.Ins.GetFromAllKit(MainMenuCtrl.Ins.user.teamdata.homeshirt.ToString());
            this.KitA.sprite = ResourceCtrl.Ins.GetFromAllKit(MainMenuCtrl.Ins.user.teamdata.awayshirt.ToString());
            this.Ball.gameObject.SetActive(false);
            this.KitH.gameObject.SetActive(true);
            this.KitA.gameObject.SetActive(true);
            this.Arena.gameObject.SetActive(false);
            this.Effect.gameObject.SetActive(false);
        }
    }

    public void Click()
    {
        // Passes this slot's own type, so the selector is initialised for the same slot that was
        // clicked.
        WindowsCtrl.Ins.submenu_myclub.SelNode.Init(type);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
