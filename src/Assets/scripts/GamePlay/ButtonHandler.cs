using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonHandler : MonoBehaviour
{
    public static ButtonHandler INS;
    public TouchController movectrl;
    public float Button1_press_rate, Button2_press_rate, Button3_press_rate;   //درصد پر شدن هر دکمه تا لحظه برخورد
    public GameObject Buttons, Button1, Button2, Button3;
    public ScoreBoard ScoreBoard;
    public LineUpShow LineUpCtrl;
    public PuseMenu Puse_Menu;
    public Button PuseBtn, SkipTrainBtn;
    public TrainingActionRes ResultShow;
    public GameObject TrainCoath;
    public List<TrainigMsg> AllTrain = new List<TrainigMsg>();
    public EndSet EndSet;
    int Speed;
    bool[] Hold = new bool[3];

    void Awake()
    {
        INS = this;
    }
    void Update()                   //تا وقتی دکمه نگه داشته شده پر می شود، بازیکن بهتر سریعتر
    {
        float Add = Time.deltaTime * (100 + Speed) * Game_handlr.Ins.GamePlayBalanceCtrl.ButtonPreesSpeed;
        if (Hold[0]) Button1_press_rate = Fill(Button1_press_rate + Add);
        if (Hold[1]) Button2_press_rate = Fill(Button2_press_rate + Add);
        if (Hold[2]) Button3_press_rate = Fill(Button3_press_rate + Add);
    }
    float Fill(float Rate)
    {
        Rate = Mathf.Clamp(Rate, 0, 100);
        Hud_handler.INS.PgBar_fill.fillAmount = Rate / 100;
        return Rate;
    }
    public void Btn_Down(int B)
    {
        Hold[B - 1] = true;
    }
    public void Btn_Up(int B)
    {
        Hold[B - 1] = false;
    }
    public void HandelSpeed(int S)
    {
        Speed = S;
    }
    public void Restart()
    {
        Button1_press_rate = Button2_press_rate = Button3_press_rate = 0;
        Hold = new bool[3];
    }
    public void Srvice_State()
    {
        Show(true, true, false);
    }
    public void State_rsv()
    {
        Show(true, false, false);
    }
    public void State_pass()
    {
        Show(true, false, false);
    }
    public void State_spk()
    {
        Show(true, true, false);
    }
    public void State_blk()
    {
        Show(true, true, true);
    }
    void Show(bool B1, bool B2, bool B3)
    {
        Button1.SetActive(B1);
        Button2.SetActive(B2);
        Button3.SetActive(B3);
    }
    public void HideAll()
    {
        Buttons.SetActive(false);
    }
    public void ShowAll()
    {
        Buttons.SetActive(true);
    }
    public TouchStick.StickDir Dir_Invers_To_CourtB()        //جهت قرینه برای زمین B
    {
        TouchStick.StickDir D = movectrl.sticks[0].GetDigitalDir();
        return D == TouchStick.StickDir.Non ? D : (TouchStick.StickDir)(((int)D + 3) % 8 + 1);
    }
}
