/*
 * Opens the level-up panel for a player after picking the user's post-energy record of that
 * player's type and passing the player to the card drawer.
 */
using System;
using UnityEngine;
public class SubMenu_PlayerLevelUp : MonoBehaviour
{
    public GameObject Obj;
   

    public GameObject root;
    public LevelUpCardDraw LevelUpDraw;

    postenergy PE;

    public void drawCards()
    {
    }

    public void Draw(player P)
    {
        for (int a = 0; a < MainMenuCtrl.Ins.user.postenergy.Count; a++)
        {
            if (MainMenuCtrl.Ins.user.postenergy[a].type == P.Type)
            {
                // The last match wins; with no match, PE keeps its old value.
                PE = MainMenuCtrl.Ins.user.postenergy[a];
            }
        }


        drawCards();
       LevelUpDraw.Draw(P);
        gameObject.SetActive(true);

    }

    public void post_energy_to_player(int x)
    {
    }
}
