/*
 * A nation entry that starts a transfer-market player search using its own GameObject name, and
 * that shows or hides its Image as a selection highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class NationNode : MonoBehaviour {

   public void Click()
    {
        WindowsCtrl.Ins.subMenuTransfer.findplayer.StartSearch(name);
    }
    public void Select()
    {
        transform.GetComponent<Image>().enabled = true;
    }
    public void Deselct()
    {
        transform.GetComponent<Image>().enabled = false;
    }

    void Update () {
	
	}
}
