/*
 * Fills a list with one row per past match from either the online or the friendly history of the
 * current user. It then shows that history's win and loss totals and opens the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class Win_GameHistory : MonoBehaviour {

    public Transform root;
    public GameObject Obj;
    public Text TotalWin;
    public Text TotalLoss;



	public void Draw(bool ForOnline) {
        // Destroy takes effect after the frame, so childCount stays fixed while this loop removes
        // every old row.
        for (int i = 0; i < root.transform.childCount; i++)
        {
                Destroy(root.transform.GetChild(i).gameObject);
        }
        match_history history = new match_history();
        if (ForOnline)
        {
            history = MainMenuCtrl.Ins.user.online_match_history;
        }
        else {
            history = MainMenuCtrl.Ins.user.friendly_match_history;
        }
            for (int i = 0; i < history.history.Count; i++)
            {
                GameObject entry = Instantiate(Obj, root.transform);
                entry.transform.SetParent(root.transform);

                // Each row is forced to unit scale before GameHistoryObj draws one history entry
                // into it.
                entry.transform.localScale = new Vector3(1, 1, 1);
                entry.GetComponent<GameHistoryObj>().Draw(history.history[i]);

            }
            TotalWin.text = history.win.ToString();
            TotalLoss.text = history.loss.ToString();
        
        gameObject.SetActive(true);
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
