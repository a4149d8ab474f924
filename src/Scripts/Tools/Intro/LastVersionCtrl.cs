using UnityEngine;
using SimpleJSON;

public class LastVersionCtrl : MonoBehaviour
{
    public GameObject UpdateRoot;

    public void Check(JSONNode lastversion)
    {
        UpdateRoot.SetActive(new System.Version(Application.version) < new System.Version(lastversion.Value));
    }
}
