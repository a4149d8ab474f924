using UnityEngine;

public class Player_Move : MonoBehaviour
{
    public enum MoveType { Run_Front, Run_Side }

    public Vector3 Target;
    public bool InMove;
    public bool IsBlokerPosCheng;
    public int Speed = 5;
    MoveType Type;

    public void SetSpeed(int S)
    {
        Speed = S;
    }
    public void MoveTo(Vector3 Pos, MoveType T, bool RunAnim)       //RunAnim: بازیکن به سمت مقصد بچرخد و بدود
    {
        Player_Handler P = GetComponent<Player_Handler>();
        Target = new Vector3(Pos.x, transform.position.y, Pos.z);
        float Side = transform.position.x < 0 ? -1 : 1;
        if (Target.x * Side < 0.6f) Target.x = Side * 0.6f;         //تور بازیکن را در زمین خودش نگه می دارد
        Type = T;
        InMove = true;
        if (RunAnim && !P.Play_data.doing_IsAction())
        {
            P.Play_data.Current_Rotation_Mode = Player_Rotition_mode.TargetMove;
            P.Anim.anim.Play(T.ToString());
        }
    }
    public void MoveIfNotAction(Vector3 Pos, MoveType T, bool RunAnim)
    {
        if (!GetComponent<Player_Handler>().Play_data.doing_IsAction())
            MoveTo(Pos, T, RunAnim);
    }
    public void JumpToPos(Transform T)
    {
        BreakMove();
        transform.position = T.position;
        Target = T.position;
    }
    public void BreakMove()
    {
        InMove = false;
    }
    void Update()
    {
        if (!InMove) return;
        GamePlayBalance B = Game_handlr.Ins.GamePlayBalanceCtrl;
        float S = IsBlokerPosCheng ? B.BlokerMoveSpeed : (Type == MoveType.Run_Side ? Speed * B.MoveCtrl.WalkSpeedRate : Speed);
        Vector3 Dir = Target - transform.position;
        float Step = S * Time.deltaTime;
        if (Dir.magnitude <= Mathf.Max(Step, B.MinDistanceToEndMove))
        {
            transform.position = Target;
            InMove = false;
            GetComponent<Player_Handler>().MoveEndedListener();
        }
        else
            transform.position += Dir.normalized * Step;
    }
}
