using UnityEngine;

public class Player_Anim_ctrl : MonoBehaviour
{
    public Animator anim;

    public void Psrv()
    {
        anim.Play("Psrv");
    }
    public void IDL_SEND_SRV(bool Front)
    {
        anim.Play(Front ? "IDL_SEND_SRV_Front" : "IDL_SEND_SRV_Back");
    }
    public void IDL_RSV_SRV()
    {
        anim.Play("IDL_RSV_SRV");
    }
    public void JumpSrv()
    {
        anim.Play("JumpSRV");
    }
    public void WaveSrv()
    {
        anim.Play("WaveSrv");
    }
    public void RSV_Middle()
    {
        anim.Play("Rsv_Middle");
    }
    public void RSV_Down()
    {
        anim.Play("Rsv_Down");
    }
    public void RSV_Middle_FW()
    {
        anim.Play("RSV_Middle_FW");
    }
    public void RSV_Up()
    {
        anim.Play("Rsv_Up");
    }
    public void RSV_Dive()
    {
        anim.Play("Rsv_Dive");
    }
    public void Pass_Down()
    {
        anim.Play("Pass_Down");
    }
    public void Pass_Up()
    {
        anim.Play("Pass_Up");
    }
    public void SpackUp()
    {
        anim.Play("Spk_Up");
    }
    public void SpackJump()
    {
        anim.Play("Spk_Jump");
    }
    public void NotSpack()
    {
        anim.Play("NotSpk");
    }
    public void Bloack(int Level) //ارتفاع پرش بر اساس مهارت دفاع روی تور
    {
        anim.Play("Block" + Level);
    }
    public void Happy()
    {
        anim.Play("Happy");
    }
    public void Anrgy()
    {
        anim.Play("Angry");
    }
    public void Idle()
    {
        anim.Play("Idle");
    }
    public void Run_Right()
    {
        anim.Play("Run_Right");
    }
    public void Run_Left()
    {
        anim.Play("Run_Left");
    }
}
