using UnityEngine;

/// <summary>
/// Forwards 2D contacts to the movingBox on this object or a parent. useTrigger picks whether
/// trigger or collision events run the layer test.
/// </summary>
public class moverCollision : MonoBehaviour
{
    movingBox myMoverParent;
    LayerMask canStopMover;

    [SerializeField]
    bool useTrigger;

    // Start is called before the first frame update
    void Start()
    {
        myMoverParent = GetComponentInParent<movingBox>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (useTrigger)
        {
            // << binds tighter than &, so this is the collider layer's single bit ANDed with
            // canStopMover. A non-zero result means that layer is in the mask.
            var layerCheck = 1 << collision.gameObject.layer & canStopMover;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!useTrigger)
        {
            var layerCheck = 1 << collision.gameObject.layer & canStopMover;
        }
    }
}
