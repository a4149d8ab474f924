/*
 * Shows a single message box and reports the user's choice back. ShowMessage stores the key,
 * sender object and optional metadata, sets the text, and picks the icon and buttons by type. ok
 * and cancel then send a MsgCallback message carrying a MsgResult to the sender and hide the box.
 * Each call overwrites the stored key and sender, so only the latest caller receives an answer.
 */
using System;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class MsgCtrl : MonoBehaviour
{
    public Text desc;
    public Image icon;
    public Sprite info;
    public Sprite question;
    public Sprite warning;
    public Button btnok;
    public Button btncancel;
    public Button Closebtn;
    private JSONNode metadata;
    private GameObject senderObj;
    private String key;

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowMessage(String key, String desc, String Metadata ,MsgBoxType type , GameObject s , bool WithClose )
    {
       // Metadata must be JSON text; it comes back unchanged in MsgResult.Metadata.
       metadata = JSONNode.Parse(Metadata);
       

       this.gameObject.SetActive(true);
       Closebtn.gameObject.SetActive(WithClose);
       this.desc.text = desc;
       senderObj = s;
       this.key = key;
       
       // Both buttons start hidden; info and warning show only OK, question shows OK and cancel,
       // and any other type shows neither.
       btncancel.gameObject.SetActive(false);
       btnok.gameObject.SetActive(false);
       switch (type)
	{
		case MsgBoxType.info:
           icon.sprite = info;
           btnok.gameObject.SetActive(true);
               break;
		case MsgBoxType.warning: 
               icon.sprite = warning;
           btnok.gameObject.SetActive(true);
               break;
        case MsgBoxType.question:
           btnok.gameObject.SetActive(true);
           icon.sprite = question;
           btncancel.gameObject.SetActive(true);
           break;



	}

    }
	public void ShowMessage(String key, String desc ,MsgBoxType type , GameObject s , bool WithClose = true )
    {
       // Clears metadata left over from an earlier call that had metadata.
       metadata = null;
       this.gameObject.SetActive(true);
       Closebtn.gameObject.SetActive(WithClose);
       this.desc.text = desc;
       senderObj = s;
       this.key = key;
       
       btncancel.gameObject.SetActive(false);
       btnok.gameObject.SetActive(false);
       switch (type)
	{
		case MsgBoxType.info:
           icon.sprite = info;
           btnok.gameObject.SetActive(true);
               break;
		case MsgBoxType.warning: 
               icon.sprite = warning;
           btnok.gameObject.SetActive(true);
               break;
        case MsgBoxType.question:
           btnok.gameObject.SetActive(true);
           icon.sprite = question;
           btncancel.gameObject.SetActive(true);
           break;



	}

    }
    public void ok()
    {
        MsgResult res = new MsgResult();
        res.Key = key;
        res.Result = true;
        res.Metadata = metadata;
        // DontRequireReceiver means a sender without a MsgCallback method raises no error.
        senderObj.SendMessage("MsgCallback",res, SendMessageOptions.DontRequireReceiver);
        this.gameObject.SetActive(false);
    }
    public void cancel()
    {
        
        MsgResult res = new MsgResult();
        res.Key = key;
        // Result false tells the sender the user declined, e.g. StartMatch's coin prompt then
        // opens no shop.
        res.Result = false;
        res.Metadata = metadata;
        senderObj.SendMessage("MsgCallback", res, SendMessageOptions.DontRequireReceiver);
        this.gameObject.SetActive(false);
    }
}
