using UnityEngine;
using UnityEngine.UI;

public class MeldarioMultiLanguageClient : MonoBehaviour
{
    public string Key;

    void Start()
    {
        if (MeldarioMultiLanguage.INS.LanguageCenter != null)
        {
            StartSync();
        }
    }

    public void StartSync()
    {
        if (!string.IsNullOrEmpty(Key))
        {
            GetComponent<Text>().text = MeldarioMultiLanguage.INS.LanguageCenter.GetKey(Key);
        }
    }
}
