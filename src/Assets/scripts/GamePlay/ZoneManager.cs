using UnityEngine;

public class ZoneManager : MonoBehaviour
{
    public Transform[] Send_Srv_Pos = new Transform[6];     //جای بازیکنان تیم سرویس زن و دفاع
    public Transform SRVPos;                                //جای سرویس زن پشت خط
    public Transform[] Resive_Srv_Pos;                      //چیدمان های دریافت سرویس، هر کدام شش فرزند
    public Transform[] Attack = new Transform[6];
    public Transform[] FS = new Transform[9];               //نقاط هدف آبشار حریف، فرزند هر کدام جای امن آن
    public Transform FP, LP, RP, BP;                        //نقاط پاس برای هر مهاجم
    public Transform Center, Center2;
    public int forward;                                     //زاویه نگاه به تور
    public int side;
    public My_Blk_Place_Ctrl My_Blk_Place_Ctrl;
}
