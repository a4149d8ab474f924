/*
 * Card view that keeps its own player instance P, fills it through P.Clone from the player passed
 * to Draw, and then calls Refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpCardDraw : MonoBehaviour
{
    public Text Level;
    public Text Name;
    public Text Energy;
    public Text UpCost;
    public player P = new player();
    public Image Fill;
    public Image PostIco;
    public Image RightIco;
    public Image PostBg;
    public void Draw(player PL)
    {
        P.Clone(PL);
        Refresh();
    }
    public void Refresh()
    {

    }
    public void UP()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
}
