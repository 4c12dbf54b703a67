using UnityEngine;
using MyBox;

public class drillTrigger : MonoBehaviour
{
    [SerializeField]
    drillBitOptions myDrill;

    [SerializeField]
    movingBox myBox;

    public bool hittingABox;
    bool hittingABoxChecker;

    // Start is called before the first frame update
    void Start()
    {
        moveTip();

    }

    // Update is called once per frame
    void Update()
    {
        // Acts only when the contact state changes, so pause and resume are sent once per change,
        // not every frame.
        if (hittingABox != hittingABoxChecker)
        {
            if (hittingABox == true)
            {
                //if it's ON cog we pause the box moving. so long as the box was actually moving.
                if (myBox.currentlyMoving == true)
                {
                    myBox._pauseMovingBlock(true);
                    // The checker is updated only if the box was moving, so touching a stopped box
                    // retries the pause each frame until it moves.
                    hittingABoxChecker = hittingABox;
                }
            }

            else if (hittingABox == false)
            {
                //if it's OFF cog, we resume box.
                myBox._resumeMovingBlock(true);
                hittingABoxChecker = hittingABox;
            }
        }
    }

    /// <summary>
    /// Stay re-asserts contact every physics step, so the flag is restored if one collider exits
    /// while another still overlaps.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 12 || collision.gameObject.layer == 13)
        {
            hittingABox = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // if it's a cog
        if (collision.gameObject.layer == 12 || collision.gameObject.layer == 13)
        {
            hittingABox = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 12 || collision.gameObject.layer == 13) hittingABox = false;
    }

    [ButtonMethod]
    public void moveTip()
    {
        // Tip sits at half the bit length on local x, e.g. length 3 gives 1.5.
        transform.localPosition = new Vector3(myDrill.bitLength / 2f, 0, 0);
    }

}
