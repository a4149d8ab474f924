/*
 * Shows one category slot of the club screen (stadium, logo, ball or ball effect) together with
 * the team's current choice. Init stores the type, sets the title key and loads the icon for the
 * team's current id from ResourceCtrl. It shows only the matching image and builds the name key
 * from a prefix plus the sprite name. Click logs the category to analytics and re-initialises the
 * shared selection node with the same type, which opens that category's item list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using RestSharp;
using Backtory.Core.Public;
using MeldarioMultiLanguage;

public class MyClubeNode : MonoBehaviour {

    public MeldarioMultiLanguageClient Title;
    public MeldarioMultiLanguageClient SelName;

    /// <summary>
    /// This is set by Init and read by Click, so Click relies on Init having run first.
    /// </summary>
    myclubenode_type mytype;
    public Image StadiumoImage;
    public Image BallImage;
    public Image LogoImage;
    public Image BallEffectImage;

   
    public void Init(myclubenode_type type)
    {
        mytype = type;
        if (type == myclubenode_type.stadiom)
        {
            Title.Key = "text_stadium";
            StadiumoImage.sprite = ResourceCtrl.Ins.GetArenaIcon(MainMenuCtrl.Ins.user.teamdata.stadiumid.ToString());
            // The name key is a category prefix plus the sprite name; for example, a sprite named
            // 3 gives the key Arena3.
            SelName.Key = "Arena" + StadiumoImage.sprite.name;
            StadiumoImage.gameObject.SetActive(true);
            BallImage.gameObject.SetActive(false);
            LogoImage.gameObject.SetActive(false);
            BallEffectImage.gameObject.SetActive(false);

        }
        else if (type == myclubenode_type.logo)
        {
            Title.Key = "text_logo";
            LogoImage.sprite = ResourceCtrl.Ins.GetLogo(MainMenuCtrl.Ins.user.teamdata.logoid.ToString());
            SelName.Key = "Logo" + LogoImage.sprite.name;
            StadiumoImage.gameObject.SetActive(false);
            BallImage.gameObject.SetActive(false);
            LogoImage.gameObject.SetActive(true);
            BallEffectImage.gameObject.SetActive(false);
        }
        else if (type == myclubenode_type.ball)
        {
            Title.Key = "text_ball";
            BallImage.sprite = ResourceCtrl.Ins.GetBallIcon(MainMenuCtrl.Ins.user.teamdata.ballid.ToString());
            // Ball names carry no prefix, which matches the empty BaceName that MyClubeObj uses
            // for balls.
            SelName.Key = BallImage.sprite.name;
            StadiumoImage.gameObject.SetActive(false);
            BallImage.gameObject.SetActive(true);
            LogoImage.gameObject.SetActive(false);
            BallEffectImage.gameObject.SetActive(false);
        }
        else if (type == myclubenode_type.balleffect)
        {
            Title.Key = "text_balleffect";
            BallEffectImage.sprite = ResourceCtrl.Ins.GetBallEffectIcon(MainMenuCtrl.Ins.user.teamdata.balleffect.ToString());
            SelName.Key = "BallEffect" + BallEffectImage.sprite.name;
            StadiumoImage.gameObject.SetActive(false);
            BallImage.gameObject.SetActive(false);
            LogoImage.gameObject.SetActive(false);
            BallEffectImage.gameObject.SetActive(true);
        }

        // Both clients sync after their keys are set; a type with no branch here keeps whatever
        // keys it had before.
        Title.StartSync();
        SelName.StartSync();
    }

    public void Click()
    {
        Analytics.CustomEvent("MyClubeNode", new System.Collections.Generic.Dictionary<string, object>
  {
    { "type", mytype.ToString() }
  });
        // The selection node is shared by every category, so this replaces whatever list it was
        // showing.
        WindowsCtrl.Ins.submenu_myclub.SelNode.Init(mytype);
    }
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
