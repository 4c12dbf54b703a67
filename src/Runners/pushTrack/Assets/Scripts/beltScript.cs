/*
 * One belt track piece shuttles between two points through its movingBox and turns 180 degrees on
 * z by a tween. When the turn completes, the piece heads to the other target and movingRight
 * toggles. Update clears the panel's stealMagnet and makePlatform flags only while the piece is
 * not turning and heads the belt's current way: right when not flipped, left when flipped.
 * Otherwise the flags are set.
 */
using UnityEngine;
using DG.Tweening;

public class beltScript : MonoBehaviour
{
    [SerializeField] movingBox myMover;
    [SerializeField] beltMaster myBeltMaster;
    public bool movingRight;
    public bool rotating;
    Tween rotateTween;
    /// <summary>
    /// Copied from beltMaster.rotationSpeed in startMovement. SetSpeedBased makes it degrees per
    /// second rather than seconds.
    /// </summary>
    float rotationDuration;
    Vector3 rotUp = new Vector3(0, 0, 180);
    Vector3 rotDown = new Vector3(0, 0, 360);
    PanelConnectionData myPanelsData;
    private void Start()
    {
        myPanelsData = GetComponentInChildren<PanelConnectionData>();   
    }

    private void Update()
    {
        if(movingRight&&!rotating&&!myBeltMaster.beltFlipped)
        {
            myPanelsData.stealMagnet = false;
            myPanelsData.makePlatform = false;
        }
        else if (!movingRight && !rotating && myBeltMaster.beltFlipped)
        {
            myPanelsData.stealMagnet = false;
            myPanelsData.makePlatform = false;
        }
        else
        {
            myPanelsData.stealMagnet = true;
            myPanelsData.makePlatform = true;
        }
    }

    public void startMovement()
    {
        rotationDuration = myBeltMaster.rotationSpeed;
        if (movingRight)
        {
            myMover._moveToPositionTwo();
        }
        else
        {
            myMover._moveToPositionOne();
        }
    }

    public void _rotate()
    {
        Vector3 rotAmount = rotUp;
        //upper belt
        if (myBeltMaster.beltFlipped)
        {
            if (!movingRight)
            {
                if (!rotating)
                {
                    // The start angle is set only when no turn is running, so a turn restarted
                    // mid-way by flipRotation continues from the current angle.
                    transform.eulerAngles = new Vector3(0, 0, -1);
                }    

                rotAmount = rotUp;
            }
            else
            {
                rotAmount = rotDown;

                if (!rotating)
                {
                    transform.eulerAngles = new Vector3(0, 0, 179);
                }    
            }
        }
        //lower belt
        else
        {
            if (movingRight)
            {
                if (!rotating)
                {
                    transform.eulerAngles = new Vector3(0, 0, 1);
                }    

                rotAmount = rotUp;
            }
            else
            {
                rotAmount = rotDown;

                if (!rotating)
                {
                    transform.eulerAngles = new Vector3(0, 0, 181);
                }    
            }
        }

        rotating = true;
        // UpdateType.Fixed advances the turn in the physics step.
        rotateTween = transform.DORotate(rotAmount, rotationDuration).SetSpeedBased().SetEase(Ease.Linear).SetUpdate(UpdateType.Fixed).OnComplete(rotationComplete);
    }

    void rotationComplete()
    {
        rotating = false;
        myMover._moveToOtherTarget();
        // Toggled after the mover is sent on, so Update and the next _rotate see the new heading.
        movingRight = !movingRight;
    }

    public void flipRotation()
    {
        // Called with true before the heading reverses.
        myMover._pauseMovingBlock(true);
        if (rotateTween.IsActive())
        {
            rotateTween.Pause();
        }
        // beltMaster has already toggled beltFlipped, so a restarted turn picks the other target,
        // e.g. unflipped heading right aims at 180 and after the flip aims at 360.
        if (rotating)
        {
            _rotate();
        }
        else
        {
            // When not turning, the piece reverses straight away without a turn.
            movingRight = !movingRight;
            myMover._moveToOtherTarget();
        }
    }
}
