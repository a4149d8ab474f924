/*
 * Switches between tabs: each Action pairs a button with objects to show and hide when that tab is
 * picked. SellNumBtn and the three fixed shortcuts only act when the index differs from the
 * current one, then run that Action's Select and give its button the selected sprite while every
 * other button gets the normal one. An index outside AllActions throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MeldarioTAB : MonoBehaviour
{
    public Sprite NormalSprite;
    public Sprite SeletSprite;

    [Serializable]
    public class Action
    {
        public Button Btn;
        public List<GameObject> ActiveState=new List<GameObject>();
        public List<GameObject> DeActiveState=new List<GameObject>();

        /// <summary>
        /// Shows every object in ActiveState, then hides every object in DeActiveState; an object
        /// in both lists ends up hidden.
        /// </summary>
        public void Select()
        {
            for (int i = 0; i < ActiveState.Count; i++)
            {
                ActiveState[i].gameObject.SetActive(true);
            }
            for (int i = 0; i < DeActiveState.Count; i++)
            {
                DeActiveState[i].gameObject.SetActive(false);
            }
        }

    }
    public List<Action> AllActions = new List<Action>();

    /// <summary>
    /// Starts at -1 so the first selection of any tab, including index 0, always applies.
    /// </summary>
    private int curbtn = -1;
    void Start()
    {

    }

    public void SellNumBtn(int i)
    {
        if (curbtn != i)
        {
            AllActions[i].Select();
            curbtn = i;
            ApplayBtnState(i);
        }
    }

    /// <summary>
    /// Fixed-index shortcut equal to SellNumBtn(0).
    /// </summary>
    public void Btn1Sel()
    {
        if (curbtn != 0)
        {
            curbtn = 0;
            AllActions[0].Select();
            ApplayBtnState(0);
        }
    }

    public void Btn2Sel()
    {
        if (curbtn != 1)
        {
            curbtn = 1;
            AllActions[1].Select();
            ApplayBtnState(1);
        }
    }

    public void Btn3Sel()
    {
        if (curbtn != 2)
        {
            curbtn = 2;
            AllActions[2].Select();
            ApplayBtnState(2);
        }
    }

    void Update()
    {

    }

    public void ApplayBtnState(int index)
    {
        for (int i = 0; i < AllActions.Count; i++)
        {
            if (i == index)
            {
                AllActions[i].Btn.image.sprite = SeletSprite;
            }
            else
            {
                AllActions[i].Btn.image.sprite = NormalSprite;
            }
        }
    }
}
