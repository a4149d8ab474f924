/*
 * Builds a horizontal scrolling picker for one club customisation category: stadium, logo, ball,
 * ball effect or kit. Init picks the sprite list from ResourceCtrl and the matching item prefab.
 * It then rebuilds the children of Root with one MyClubeObj per entry, shows only that category's
 * tab bar and scrolls back to the start. Tabbtn1-3 move the scroll position to fixed points, while
 * Chengscroll works the other way and highlights the tab that matches the current scroll position;
 * both read mytype, which Init sets.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class MyClube_Sel_node : MonoBehaviour
{
    public MyClubeObj ArenaObj;
    public MyClubeObj BallObj;
    public MyClubeObj LogoObj;
    public MyClubeObj EffectObj;
    public MyClubeObj KitObj;

    public MeldarioTAB ArenaTAB;
    public MeldarioTAB BallTAB;
    public MeldarioTAB LogoTAB;
    public MeldarioTAB EffectTAB;
    public MeldarioTAB KitTAB;

    public Transform Root;
    private int index;
    public myclubenode_type mytype;
    public ScrollRect scroll;

    // لیست انتخاب مورد نظر کاربر

    public List<Sprite> SelectList = new List<Sprite>();

    /// <summary>
    /// Items created by the last Init, in creation order; Refresh walks this list.
    /// </summary>
    public List<MyClubeObj> AllObj = new List<MyClubeObj>();

    public void Init(myclubenode_type type)
    {
        // Defaults to the ball prefab, so a type that matches none of the branches below builds
        // ball items from whatever SelectList already held.
        var obj = BallObj.gameObject;
        mytype = type;
        index  = 0;
        // All five tab bars are hidden first so that only the selected category's bar ends up
        // visible.
        ArenaTAB.gameObject.SetActive(false);
        BallTAB.gameObject.SetActive(false);
        LogoTAB.gameObject.SetActive(false);
        EffectTAB.gameObject.SetActive(false);
        KitTAB.gameObject.SetActive(false);
 

        if (type== myclubenode_type.stadiom)
        {
            SelectList = ResourceCtrl.Ins.ArenaIcon;
            obj        = ArenaObj.gameObject;
            ArenaTAB.gameObject.SetActive(true);
        }
       
        else if (type == myclubenode_type.logo){
            SelectList = ResourceCtrl.Ins.logo;
            obj        = LogoObj.gameObject;
            LogoTAB.gameObject.SetActive(true);
           
        }
        else if (type == myclubenode_type.ball)
        {
            SelectList = ResourceCtrl.Ins.BallIcon;
            obj        = BallObj.gameObject;
            BallTAB.gameObject.SetActive(true);
        }
        else if (type == myclubenode_type.balleffect)
        {
            SelectList = ResourceCtrl.Ins.BallEffect;
            obj        = EffectObj.gameObject;
            EffectTAB.gameObject.SetActive(true);
        }
        else if (type == myclubenode_type.kit)
        {
            SelectList = ResourceCtrl.Ins.Get_fc_Kit_list();
            obj        = KitObj.gameObject;
            KitTAB.gameObject.SetActive(true);
        }


        AllObj.Clear();

        // Destroy is deferred to the end of the frame, so childCount stays the same while this
        // loop runs and every old child is removed.
        for (int i = 0; i < Root.transform.childCount; i++)
        {
            Destroy(Root.transform.GetChild(i).gameObject);
        }


        for (int i = 0; i < SelectList.Count; i++)
        {
            var tmp = Instantiate(obj, Root);
            tmp.transform.SetParent(Root);
            // Each item receives the category and its index into SelectList.
            tmp.GetComponent<MyClubeObj>().Draw(mytype,i);

            if (type==myclubenode_type.kit)
            {
                // For kits the index skips one extra entry per item, so Draw gets 0, 2, 4 and so
                // on; a kit list of 6 sprites yields 3 items.
                i++;
            }

            AllObj.Add(tmp.GetComponent<MyClubeObj>());
        }

        // Every tab bar is reset to its first button, hidden ones included, and the view is
        // scrolled to the start to match.
        LogoTAB.Btn1Sel();
        ArenaTAB.Btn1Sel();
        BallTAB.Btn1Sel();
        EffectTAB.Btn1Sel();
        KitTAB.Btn1Sel();
        Tabbtn1();
        gameObject.SetActive(true);
    }
    public void Refresh()
    {
        for (int i = 0; i < AllObj.Count; i++)
        {
            AllObj[i].Refresh();
        }
    }

    /// <summary>
    /// Maps the normalised horizontal scroll position (0 to 1) to the highlighted tab; for logos,
    /// 0.3 selects the first tab, 0.6 the second and 0.9 the third. Stadium and ball effect types
    /// change nothing here.
    /// </summary>
    public void Chengscroll()
    {
        if (mytype== myclubenode_type.logo)
        {
            if (scroll.horizontalNormalizedPosition < 0.45f)
                LogoTAB.Btn1Sel();

            else if (scroll.horizontalNormalizedPosition < 0.82f)
                LogoTAB.Btn2Sel();

            else
                LogoTAB.Btn3Sel();
        }

        if (mytype == myclubenode_type.ball)
        {
            if (scroll.horizontalNormalizedPosition < 0.55f)
                BallTAB.Btn1Sel();

            else 
                BallTAB.Btn2Sel();
         
        }
        if (mytype == myclubenode_type.kit)
        {
            if (scroll.horizontalNormalizedPosition < 0.50f)
                KitTAB.Btn1Sel();

            else
                KitTAB.Btn2Sel();

        }
    }

    public void Tabbtn1()
    {
        scroll.horizontalNormalizedPosition = 0f;
    }
    /// <summary>
    /// These jump points line up with Chengscroll's thresholds: logo 0.45 and kit 0.50 sit exactly
    /// on a boundary, which the strict &lt; places in the second tab, and ball 0.62 lies past 0.55.
    /// </summary>
    public void Tabbtn2()
    {
        if (mytype == myclubenode_type.logo)
            scroll.horizontalNormalizedPosition = 0.45f;

        else if (mytype == myclubenode_type.ball)
            scroll.horizontalNormalizedPosition = 0.62f;

        else if (mytype == myclubenode_type.kit)
            scroll.horizontalNormalizedPosition = 0.50f;

    }

    /// <summary>
    /// Only logos have a third tab position; every other type leaves the scroll where it is.
    /// </summary>
    public void Tabbtn3()
    {
        if (mytype == myclubenode_type.logo)
            scroll.horizontalNormalizedPosition = 0.82f;

    }

}
