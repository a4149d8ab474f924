/*
 * List row that shows a name and image and, when clicked, opens the profile of the user whose id
 * Draw stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class InInfoListObj : MonoBehaviour
{
    public Image Pic;
    public Text Nametxt;
    public string ID;
    public void Draw(string id,string name,Sprite logo)
    {
        ID = id;
        Nametxt.text = name;
        Pic.sprite = logo;
    }
    public void Click()
    {
        WindowsCtrl.Ins.Get_OtherUserProfile(ID);
    }
	// Update is called once per frame
	void Update () {		
	}
}
