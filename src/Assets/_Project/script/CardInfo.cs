/*
 * Fills a card's text fields from a player's birth, height and position; the cost always shows
 * "400" whatever the player.
 */
using UnityEngine;

public class CardInfo : MonoBehaviour {

    public UnityEngine.UI.Text Age;
    public UnityEngine.UI.Text Height;
    public UnityEngine.UI.Text Post;

    public UnityEngine.UI.Text Cost;

    public void Draw(player p)
    {
        Age.text = p.Birth.ToString();
        Height.text = p.height.ToString();
        Post.text = p.post.ToString();
        Cost.text = "400";
    }

    void Update () {
		
	}
}
