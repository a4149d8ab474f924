using UnityEngine;

public class Loading : MonoBehaviour
{
    public void StartLoading()
    {
        gameObject.SetActive(true);
    }

    public void End()
    {
        gameObject.SetActive(false);
    }
}
