/*
 * Left menu button that switches between two looks: the select sprite from WindowsCtrl with green
 * text and icon, or the deselect sprite with white ones.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeftMenuButton : MonoBehaviour
{
    public Text btntext;
    public Image btnimage;
    public Image BtnBack;
    private bool IsSelect;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void Select()
    {
        // IsSelect guards both methods, so repeated calls leave the look unchanged.
        if(IsSelect==false)
        {
            IsSelect = true;
            BtnBack.sprite = WindowsCtrl.Ins.LeftMenu_SelectSprite;
            btntext.color = Color.green;
            btnimage.color = Color.green;
        }
    }
    public void Deselect()
    {
        if(IsSelect==true)
        {
            IsSelect = false;
            BtnBack.sprite = WindowsCtrl.Ins.LeftMenu_DeselectSprite;
            btntext.color = Color.white;
            btnimage.color = Color.white;
        }
    }
}
