using UnityEngine;

// the "searching for an opponent" window of the friendly match
public class FindOppWin : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
