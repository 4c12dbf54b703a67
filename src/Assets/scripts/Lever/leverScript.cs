/*
 * Swings a lever between two tilted positions when something enters its trigger from the side it
 * points toward. A trigger entry starts a DOTween rotation only while no swing is running. The
 * tween's completion callback clears swinging and flips pointingLeft, so the next push must come
 * from the other side. The swinging flag is the only guard shared between the trigger handler and
 * the callbacks.
 */
using UnityEngine;
using DG.Tweening;

public class leverScript : MonoBehaviour
{
    public bool swinging;

    public bool pointingLeft = true;

    [SerializeField]
    float swingSpeed;

    [SerializeField]
    Ease swingEase;

    [SerializeField]
    Transform leverTip;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!swinging)
        {
            if (pointingLeft)
            {
                if (collision.transform.position.x < leverTip.position.x)
                {
                    swingToTheRight();
                }
            }
            else
            {
                if (collision.transform.position.x > leverTip.position.x)
                {
                    swingToTheLeft();
                }
            }
        }
    }

    void swingToTheRight()
    {
        swinging = true;
        // Rotates to -45 degrees on z over swingSpeed seconds. pointingLeft changes only when this
        // tween finishes.
        transform.DOLocalRotate(new Vector3(0, 0, -45), swingSpeed).SetEase(swingEase).OnComplete(swingComplete);
    }

    void swingToTheLeft()
    {
        swinging = true;
        transform.DOLocalRotate(new Vector3(0, 0, 45), swingSpeed).SetEase(swingEase).OnComplete(swingComplete);
    }

    void swingComplete()
    {
        swinging = false;
        if (pointingLeft)
        {
            pointingLeft = false;
        }
        else
        {
            pointingLeft = true;
        }
    }
}
