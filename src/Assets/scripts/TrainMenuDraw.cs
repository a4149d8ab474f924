/*
 * Draws the training progress path. Nodes before index now get the complete circle and line and
 * show their T child, and later nodes get the incomplete look. SelTr moves onto node now.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainMenuDraw : MonoBehaviour
{
    public Image[] Nodes;
    public Sprite CirculComplete;
    public Sprite CirculNotComplete;
    public Sprite LineComplete;
    public Sprite LineNotComplete;
    public Image SelTr;
    public void Sync(int now)
    {
        this.gameObject.SetActive(true);
        for (int i = 0; i < Nodes.Length; i++)
        {
            // The last node is never restyled. If now is -1, no node is marked and SelTr stays
            // where it was.
            if (i < Nodes.Length - 1)
            {
                if (i < now)
                {
                    Nodes[i].sprite = CirculComplete;
                    Nodes[i].transform.FindChild("L").GetComponent<Image>().sprite = LineComplete;
                    Nodes[i].transform.FindChild("T").gameObject.SetActive(true);
                }
                else
                {
                    Nodes[i].sprite = CirculNotComplete;
                    Nodes[i].transform.FindChild("L").GetComponent<Image>().sprite = LineNotComplete;
                    Nodes[i].transform.FindChild("T").gameObject.SetActive(false);
                }
            }
            if (i == now)
            {
                SelTr.transform.position = Nodes[i].transform.position;
            }
        }



    }




}
