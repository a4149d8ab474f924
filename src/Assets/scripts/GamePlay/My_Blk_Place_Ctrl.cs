using UnityEngine;

public class My_Blk_Place_Ctrl : MonoBehaviour
{
    public Transform RightPlce, CenterPlce, LeftPlce;
    Vector3 StartPos;
    void Awake()
    {
        StartPos = transform.position;
    }
    public void Reset()
    {
        transform.position = StartPos;
    }
}
