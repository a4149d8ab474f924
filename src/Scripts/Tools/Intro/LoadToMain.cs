/*
 * Loads two scenes additively, one after the other, and drives a fill image and a number from 0 to
 * 100. The first scene covers the first half and the second scene covers the rest. It then spawns
 * the shared prefabs under the AddedPrefabs object and hands them to singleton controllers.
 * Finally it starts the language, launch and resource setup calls and removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class LoadToMain : MonoBehaviour
{
    public Image fill;
    public Text u;

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        StartCoroutine(LoadLevelWithProgress());
    }

    IEnumerator LoadLevelWithProgress()
    {         
        AsyncOperation async = SceneManager.LoadSceneAsync("MvbLocalization", LoadSceneMode.Additive);

        while (!async.isDone)
        {
            // The first load maps onto 0 to 50, so a progress of 0.6 shows 30 and a fill of 0.3.
            u.text=Mathf.RoundToInt(async.progress*50).ToString();
            fill.fillAmount=(async.progress)/2;
            yield return null;
        }

        yield return new WaitForSeconds(.5f);

        async = SceneManager.LoadSceneAsync("MvbGamePlay", LoadSceneMode.Additive);

        while (!async.isDone)
        {
            // The second load continues from 50, so a progress of 0.6 shows 80 and a fill of 0.8.
            u.text = (50+Mathf.RoundToInt(async.progress*50)).ToString();
            fill.fillAmount = 0.5f+ (async.progress)/2;
            yield return null;
        }
        yield return new WaitForSeconds(.1f);
        yield return null;
        yield return null;
        // An active object named AddedPrefabs must exist once both scenes above have loaded,
        // because every later prefab is parented under it.
        Transform Root = GameObject.Find("AddedPrefabs").transform;
        MainMenuCtrl.Ins.BanObj=Instantiate(Resources.Load("AddedPrefabs/Ban") as GameObject, Root);
        yield return null;
        WindowsCtrl.Ins.loading = Instantiate(Resources.Load("AddedPrefabs/Loading") as GameObject, Root).GetComponent<Loading>();
        yield return null;
        WindowsCtrl.Ins.msgctrl = Instantiate(Resources.Load("AddedPrefabs/MSG") as GameObject, Root).GetComponent<MsgCtrl>();
        yield return null;
        MainMenuCtrl.Ins.Last_Version_Ctrl=Instantiate(Resources.Load("AddedPrefabs/LastVersionCtrl") as GameObject, Root).GetComponent<LastVersionCtrl>();


        yield return null;
        MeldarioMultiLanguage.INS.Init();


        yield return null;
        Authorization.INS.StartLunchGame();
        yield return null;
        ResourceCtrl.Ins.FullResurse();
        Instantiate(Resources.Load("AddedPrefabs/BackMusic") as GameObject, Root);
        yield return null;
       // Destroying the loader also ends this coroutine, so nothing may follow this line.
       Destroy(gameObject);
    }
}
