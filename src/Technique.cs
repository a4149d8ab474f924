using System;
using UnityEngine;

[Serializable]
public class Technique
{
    public string Technique_Name;
    public Transform ActionPoint;
    public float Anim_Len;                                   //زمان از شروع انیمیشن تا برخورد دست با توپ
    public Player_Rotition_mode Technique_Rotation;
}
