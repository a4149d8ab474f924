/*
 * Steps through a tutorial message one child at a time. Start collects the children and shows the
 * first, and each Click_Node advances one. Past the last child it hands Key to Trainctrl.EndMSG
 * and hides both itself and the coach.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrainigMsg : MonoBehaviour
{
    public TrainLevelKey Key;
    public int Cur;
    public List<Transform> Child = new List<Transform>();
    void Start()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Child.Add(transform.GetChild(i));
        }
        Cur = 0;
        ShowIndex(Cur);
    }

    /// <summary>
    /// Each shown index also shows the coach and replays its Fade animation.
    /// </summary>
    public void ShowIndex(int index)
    {
        for (int i = 0; i < Child.Count; i++)
        {
            Child[i].gameObject.SetActive(i == index);
        }
        ButtonHandler.INS.TrainCoath.gameObject.SetActive(true);
        ButtonHandler.INS.TrainCoath.GetComponent<Animator>().Play("Fade");
    }

    public void Click_Node()
    {
        Cur++;
        if (Cur >= Child.Count)
        {
            FindObjectOfType<Trainctrl>().EndMSG(Key);
            gameObject.SetActive(false);
            ButtonHandler.INS.TrainCoath.gameObject.SetActive(false);
        }
        else
        {
            ShowIndex(Cur);
        }

    }
}
