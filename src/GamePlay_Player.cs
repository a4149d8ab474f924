using System;
using UnityEngine;

[Serializable]
public class GamePlay_Player
{
    public player data = new player();
    public float PlayStamina = 100;
    public int ButtonAddSpeed;
    public Technique doing_technique;
    public Technique next_technique;
    public Player_Rotition_mode Current_Rotation_Mode;
    public Physics_ctrl Physics_ctrl = new Physics_ctrl();
    public Appearance_ctrl Appearance_ctrl = new Appearance_ctrl();

    public bool doing_IsAction()
    {
        return doing_technique != null;
    }
}

[Serializable]
public class Physics_ctrl
{
    public Rigidbody MyRig;
    public CapsuleCollider BodyCollider;

    public void ActiveHand()
    {
        Technique T = MyRig.GetComponent<Player_Handler>().Play_data.doing_technique;
        foreach (BoxCollider C in MyRig.GetComponentsInChildren<BoxCollider>())
        {
            if (C.tag == "Hand" && T != null)
            {
                C.center = new Vector3(C.center.x, T.ActionPoint.localPosition.y, C.center.z);    //دست ها در ارتفاع نقطه اثر تکنیک
            }
        }
        Switch("Hand", true);
    }
    public void DeActiveHand()
    {
        Switch("Hand", false);
    }
    public void ActiveBlack()
    {
        Switch("BLK", true);
    }
    public void DeActiveBlack()
    {
        Switch("BLK", false);
    }
    void Switch(string Tag, bool On)            //برخورد دست ها و دفاع روی تور بازیکن
    {
        foreach (Collider C in MyRig.GetComponentsInChildren<Collider>())
        {
            if (C.tag == Tag)
            {
                C.enabled = On;
            }
        }
    }
}

[Serializable]
public class Appearance_ctrl
{
    public Renderer Body;                       //مواد: پوست، لباس، کفش
    public Renderer[] Hires;

    public void Set(Texture2D skin, Texture2D kit, Texture2D shoes)
    {
        Body.materials[0].mainTexture = skin;
        Body.materials[1].mainTexture = kit;
        Body.materials[2].mainTexture = shoes;
    }
    public void SetHireModel(int Model, Texture2D T)
    {
        for (int i = 0; i < Hires.Length; i++)
        {
            Hires[i].gameObject.SetActive(i == Model);
            Hires[i].material.mainTexture = T;
        }
    }
}
