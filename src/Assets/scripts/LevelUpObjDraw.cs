/*
 * Builds the horizontal level track for the player shown in the attributes window. It creates one
 * Obj_LevelUp entry per level from the server's minimum to its maximum and marks each as done,
 * current or upcoming against the player's Rate. It then scrolls to the current level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpObjDraw : MonoBehaviour
{
    public GameObject Obj;
    public GameObject root;
    public ScrollRect S;
    public GameObject Help;

    public void Draw()
    {
        // The help text appears once per device, because the LevelUp_Help flag in PlayerPrefs
        // stops it on later calls.
        if(PlayerPrefs.GetInt("LevelUp_Help",0)==0)
        {
            List<string> text = new List<string>();
            text.Add("برای تمرین دادن بازیکن باید پک تمرین داشته باشی");
            text.Add("هر بازیکن بر اساس نوع خودش پک تمرین میخواد");
            text.Add("حالا این بازیکن و تمرین بده");
            WindowsCtrl.Ins.Coath_help.Show(text, CoathHelp.CoathHelpType.winlevelup);
            PlayerPrefs.SetInt("LevelUp_Help", 1);
        }
        int cur = WindowsCtrl.Ins.Attributes.pdata.Rate;
        LevelUpMinMax Output= MainMenuCtrl.Ins.server.GetMinLevelUpCard(WindowsCtrl.Ins.Attributes.pdata.Rate, WindowsCtrl.Ins.Attributes.pdata.Type);

        for (int i = 0; i < root.transform.childCount; i++)
        {
            Destroy(root.transform.GetChild(i).gameObject);
        }
        for (int i = Output.min; i <= Output.max; i++)
        {
            bool showArrow = true;
            // Only the last entry, at max, hides its arrow.
            if (i >= Output.max)
            {
                showArrow = false;
            }
            GameObject levelObj = Instantiate(Obj, root.transform);
            levelObj.transform.SetParent(root.transform);
            levelObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            if (i < cur)
            {
                // Each entry gets a 1-based position in the track and the xp of level table entry
                // i - 1; with min 3, level 3 is position 1.
                levelObj.GetComponent<Obj_LevelUp>().CompleteShow(i - Output.min + 1, showArrow, MainMenuCtrl.Ins.CardUpCtrl.GetLevel(i - 1).xp);
            }
            else if (i == cur)
            {
                levelObj.GetComponent<Obj_LevelUp>().CurLevel(i - Output.min + 1, showArrow, MainMenuCtrl.Ins.CardUpCtrl.GetLevel(i - 1).xp);
            }
            else
            {
                levelObj.GetComponent<Obj_LevelUp>().NoCompleteShow(i - Output.min + 1, showArrow, MainMenuCtrl.Ins.CardUpCtrl.GetLevel(i - 1).xp);
            }
        }
        // Normalized scroll target: with min 3, max 7 and current 5 it is 2 / 4 = 0.5.
        StartCoroutine(GoToView((float)(cur - Output.min) / (float)(Output.max - Output.min)));
    }

    IEnumerator GoToView(float position)
    {
       
        yield return new WaitForSeconds(0.1f);
        // Applied 0.1 s after Draw, once the new entries exist, and shifted a further 0.1, so 0.5
        // becomes 0.6.
        S.horizontalNormalizedPosition=position+0.1f;
    }
    // Update is called once per frame
    void Update()
    {

    }
}
