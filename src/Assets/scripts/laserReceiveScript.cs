/*
 * Powers an orb while enough lasers overlap it, and notifies the parent orb once on each change.
 * Every frame it box-casts a square slightly larger than the circle collider against the laser
 * layer. From the hit count it sets the sprite, the light and poweredOn. Comparing poweredOn with
 * poweredOnChecker makes the on or off event fire only on the frame the state flips.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;

public class laserReceiveScript : MonoBehaviour
{
    [SerializeField]
    laserReceiveOrb myOrbParent;

    [SerializeField]
    LayerMask laserLayer;

    [SerializeField]
    CircleCollider2D myCircle;

    public int numberOfLasersHitting;

    public int lasersRequired = 1;

    public resetBox connectedBox;

    [SerializeField]
    SpriteRenderer mySR;

    [SerializeField]
    Sprite greyOrb;

    [SerializeField]
    Sprite redOrb;

    [SerializeField]
    GameObject orbLight;

    public bool poweredOn;

    public bool poweredOnChecker;

    private void Start()
    {
        myOrbParent = GetComponentInParent<laserReceiveOrb>();
    }

    void Update()
    {
        // Each side is the circle's diameter plus 0.2. For example, a radius of 0.5 gives a 1.2 by
        // 1.2 box.
        Vector2 boxSize = new Vector2(((myCircle.radius * 2) + 0.2f), ((myCircle.radius * 2) + 0.2f));

        RaycastHit2D[] hit = Physics2D.BoxCastAll(transform.position, boxSize, 0f, Vector2.zero, 0f, laserLayer);

        numberOfLasersHitting = hit.Length;


        if(numberOfLasersHitting >= lasersRequired)
        {
            mySR.sprite = redOrb;
            orbLight.SetActive(true);
            poweredOn = true;
        }
        else
        {
            mySR.sprite = greyOrb;
            orbLight.SetActive(false);
            poweredOn = false;
        }

        if(poweredOn != poweredOnChecker)
        {
            if (poweredOn)
            {
                myOrbParent.invokeHitEvent();
            }
            else
            {
                myOrbParent.invokeOffEvent();
            }
            poweredOnChecker = poweredOn;
        }
    }
}
