/*
 * Moves the match camera between anchor transforms for serve, receive and pass views on each side,
 * a free horizontal follow and a centred view. The Go methods pick a mode in MyPOS, and some also
 * snap the camera at once; Update then eases position and field of view toward that mode's targets
 * every frame.
 */
using UnityEngine;

public class CameraControll : MonoBehaviour
{
    public Transform ASRV;
    public Transform ARSV;
    public Transform APAS;
    public Transform BSRV;
    public Transform BRSV;
    public Transform BPAS;
    public Camera Cam;

    public CamPOS MyPOS;
    public static CameraControll INS;
    /// <summary>
    /// Camera position at Awake; Free mode pins the camera's height and depth to it.
    /// </summary>
    public Vector3 StartPos;

    public enum CamPOS { ASRV, ARSV, APAS, BSRV, BRSV, BPAS, Free, Center }

    private Vector3 Tar;
    void Awake()
    {
        INS = this;
        StartPos = Cam.transform.position;
    }



    void Update()
    {
        if (MyPOS == CamPOS.ARSV)
        {
            var v = Cam.transform.position - ARSV.position;
            // Easing stops within 0.1 units; each frame covers a deltaTime fraction of the
            // remaining gap, so the approach slows near the anchor.
            if (v.magnitude > 0.1f)
            {
                Cam.transform.position = Vector3.Slerp(Cam.transform.position, ARSV.position, Time.deltaTime * 1);

            }
            // ARSV eases the field of view to 25; the other easing modes use 18.
            Cam.fieldOfView = Mathf.Lerp(Cam.fieldOfView, 25, Time.deltaTime * 1);

        }
        else if (MyPOS == CamPOS.APAS)
        {
            var v = Cam.transform.position - APAS.position;
            if (v.magnitude > 0.1f)
            {
                Cam.transform.position = Vector3.Slerp(Cam.transform.position, APAS.position, Time.deltaTime * 1);

            }
            Cam.fieldOfView = Mathf.Lerp(Cam.fieldOfView, 18, Time.deltaTime * 1);

        }
        else if (MyPOS == CamPOS.BRSV)
        {
            var v = Cam.transform.position - BRSV.position;
            if (v.magnitude > 0.1f)
            {
                Cam.transform.position = Vector3.Slerp(Cam.transform.position, BRSV.position, Time.deltaTime * 1);

            }
            Cam.fieldOfView = Mathf.Lerp(Cam.fieldOfView, 18, Time.deltaTime * 1);

        }
        else if (MyPOS == CamPOS.BPAS)
        {
            var v = Cam.transform.position - BPAS.position;
            if (v.magnitude > 0.1f)
            {
                Cam.transform.position = Vector3.Slerp(Cam.transform.position, BPAS.position, Time.deltaTime * 1);

            }
            Cam.fieldOfView = Mathf.Lerp(Cam.fieldOfView, 18, Time.deltaTime * 1);

        }
        else if (MyPOS == CamPOS.Free)
        {
            Cam.fieldOfView = Mathf.Lerp(Cam.fieldOfView, 18, Time.deltaTime * 1);
            var v = Cam.transform.position - Tar;
            if (v.magnitude > 0.1f)
            {
                // Only x follows the target: y and z are reset to StartPos, and a step whose x
                // would fall outside ±9.8 is skipped, so the camera halts at that range.
                Tar.z = Cam.transform.position.z;
                var fr = Vector3.Slerp(Cam.transform.position, Tar, Time.deltaTime * 1);
                fr.z = StartPos.z;
                fr.y = StartPos.y;
                if (fr.x > -9.8 && fr.x < 9.8)
                {

                    Cam.transform.position = fr;
                }

            }

        }
        else if (MyPOS == CamPOS.Center)
        {
            Cam.fieldOfView = Mathf.Lerp(Cam.fieldOfView, 18, Time.deltaTime * 1);
            // Keeps height and depth and snaps x to 0 every frame.
            Cam.transform.position = new Vector3(0, Cam.transform.position.y, Cam.transform.position.z);
        }

    }


    /// <summary>
    /// Switches to Free mode, tracking TR.x only.
    /// </summary>
    public void FreeMoving(Vector3 TR)
    {
        Tar = new Vector3(TR.x, Cam.transform.position.y, Cam.transform.position.z);
        MyPOS = CamPOS.Free;

    }


    /// <summary>
    /// Serve views jump straight to the anchor at field of view 23; Update has no branch for ASRV
    /// or BSRV, so the camera then stays put.
    /// </summary>
    public void GoASRV()
    {
        Cam.transform.position = ASRV.position;
        MyPOS = CamPOS.ASRV;
        Cam.fieldOfView =23;

    }

    public void GoBSRV()
    {
        Cam.transform.position = BSRV.position;
        MyPOS = CamPOS.BSRV;
        Cam.fieldOfView = 23;

    }

    public void GoARSV()
    {
        MyPOS = CamPOS.ARSV;

    }


    public void GoBRSV()
    {
        MyPOS = CamPOS.BRSV;
    }
    public void GoAPAS()
    {
        MyPOS = CamPOS.APAS;
    }
    public void GoBPAS()
    {
        MyPOS = CamPOS.BPAS;
    }

    public void GoBCenter()
    {
        MyPOS = CamPOS.Center;

    }

    /// <summary>
    /// Snaps to the BPAS anchor and selects BPAS easing; the Center mode is set by GoBCenter.
    /// </summary>
    public void GoCenter()
    {
        Cam.transform.position = BPAS.position;
        MyPOS = CamPOS.BPAS;
    }
}
