/*
 * Copies a followed object's transform every frame once SetWithMe is called, and makes the game
 * ball trail FakeBall through Ball.OnFlow. Play runs an animator state; GetNon disables the
 * animator and hides the object.
 */
using UnityEngine;

public class ExtrnalBall : MonoBehaviour
{

    bool start;
    Transform Me;
    public Animator anim;

    public Transform FakeBall;

    public void SetWithMe(Transform M)
    {
        Me = M;
        Ball.Ins.OnFlow(FakeBall);
        start = true;
    }

    public void SetStop()
    {
        start = false;

    }

    private void Update()
    {
        if (start)
        {
            this.gameObject.SetActive(true);
            transform.position = Me.transform.position;
            transform.rotation = Me.rotation;
            transform.localScale = Me.localScale;
        }
    }

    public void Play(string name)
    {
        anim.enabled = true;
        anim.Play(name);
    }

    public void GetNon()
    {
        anim.enabled = false;
        gameObject.SetActive(false);
    }

}
