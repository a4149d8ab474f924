using UnityEngine;
using UnityEngine.UI;

public class PreMatchSubObj : MonoBehaviour {

	// Use this for initialization
	public Image post;
	public Image rohie;
	public Text Nam;
	void Start ()
    {
		
	}
	public void Draw(player P)
    {
        Nam.text = P.fr_nikname;
        post.sprite =ResourceCtrl.Ins.GetPostico(P.post);
        // P.status is used directly as an index, so it must lie within StatusIco.
        rohie.sprite =ResourceCtrl.Ins.StatusIco[P.status];
    }
	// Update is called once per frame
	void Update () {
		
	}
}
