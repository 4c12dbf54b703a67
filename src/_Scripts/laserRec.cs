using UnityEngine;

public class laserRec : MonoBehaviour
{
    [SerializeField]
    BoxCollider2D myBox;

    [SerializeField]
    LayerMask laserLayer;

    /// <summary>
    /// With 0 required, the receiver counts as hit even with no laser.
    /// </summary>
    public int lasersRequired = 1; //used to hold puzzle boxes etc inativ until the laser arrives.

    public int numberOfLasersHitting;

    bool touchingALaser;
    bool touchingALaserCheck;

    [SerializeField]
    resetBox resetBox;

    //----------

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // 0.2 larger on each axis, 0.1 per side, so beams touching the edge also count.
        Vector2 size = new Vector2(myBox.size.x + 0.2f, myBox.size.y + 0.2f);
        RaycastHit2D[] boxHit = Physics2D.BoxCastAll(transform.position, size, 0, Vector2.zero, 0, laserLayer);

        // Counts overlapping colliders on laserLayer, not distinct emitters.
        numberOfLasersHitting = boxHit.Length;

        if (numberOfLasersHitting >= lasersRequired)
        {
            touchingALaser = true;
        }
        else
        {
            touchingALaser = false;
        }

        //triggering resetBox then
        if (touchingALaser != touchingALaserCheck)
        {
            if (touchingALaser == true)
            {
                resetBox.startCountingUpToOne();
            }
            else
            {
                resetBox.startCountingDownToZero();
            }

            touchingALaserCheck = touchingALaser;
        }
    }
}
