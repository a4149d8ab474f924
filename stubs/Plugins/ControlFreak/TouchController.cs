// Stands in for Control Freak's on-screen joystick: the stick reports the direction the host sets in TouchStick.dir.
using UnityEngine;

public class TouchController : MonoBehaviour
{
    public TouchStick[] sticks = { new TouchStick() };
}

public class TouchStick
{
    public enum StickDir { Non, U, UR, R, DR, D, DL, L, UL }

    public StickDir dir;

    public StickDir GetDigitalDir() { return dir; }
}
