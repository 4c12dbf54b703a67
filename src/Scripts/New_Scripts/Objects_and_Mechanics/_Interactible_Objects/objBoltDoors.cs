/*
 * Slides two door objects apart vertically and back with DOTween while tracking an open, closed or
 * changing state. OpenDoors moves the top door up and the bottom door down by openAmount over
 * openDuration, and CloseDoors does the reverse. Each method acts only from the matching settled
 * state. The bottom door's completion callback then writes the final state. When overrideChanging
 * is set, the state flips straight to its end value instead of passing through changing, so the
 * next call is accepted before the motion ends. The context menu entries run the same methods from
 * the inspector.
 */
using UnityEngine;
using DG.Tweening;

public class objBoltDoors : MonoBehaviour
{
    /// <summary>
    /// changing is held while a tween runs; ToggleDoors, OpenDoors and CloseDoors all ignore calls
    /// in that state.
    /// </summary>
    public enum doorStates {open, closed, changing}
    public doorStates doorState = doorStates.closed;

    [SerializeField] private float openAmount;
    [SerializeField] private float openDuration;
    [SerializeField] private bool overrideChanging;

    [SerializeField] private GameObject topDoor;
    [SerializeField] private GameObject bottomDoor;

    [ContextMenu("open")]
    private void open()
    {
        OpenDoors();
    }
    [ContextMenu("close")]
    private void close()
    {
        CloseDoors();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ToggleDoors()
    {
        if (doorState == doorStates.closed)
        {
            OpenDoors();
        }
        else if (doorState == doorStates.open)
        {
            CloseDoors();
        }
    }

    public void CloseDoors()
    {
        if (doorState == doorStates.open)
        {
            if (overrideChanging == false)
            {
                doorState = doorStates.changing;
            }

            else 
            { 
                doorState = doorStates.closed;
            }
            
            // Targets are computed from the current y at call time, e.g. a top door at y 3 with
            // openAmount 2 moves to 1.
            topDoor.transform.DOMoveY(topDoor.transform.position.y - openAmount, openDuration).SetEase(Ease.InOutQuart);
            // Only the bottom tween reports completion; both tweens share duration and ease, so
            // they finish together.
            bottomDoor.transform.DOMoveY(bottomDoor.transform.position.y + openAmount, openDuration).SetEase(Ease.InOutQuart). OnComplete(() => {CloseOnComplete();});
        }
    }

    public void OpenDoors()
    {
        if (doorState == doorStates.closed)
        {
            if (overrideChanging == false)
            {
                doorState = doorStates.changing;
            }

            else 
            { 
                doorState = doorStates.open;
            }
            topDoor.transform.DOMoveY(topDoor.transform.position.y + openAmount, openDuration).SetEase(Ease.InOutQuart);
            bottomDoor.transform.DOMoveY(bottomDoor.transform.position.y - openAmount, openDuration).SetEase(Ease.InOutQuart).OnComplete(() => {OpenOnComplete();});
        }


    }

    public void OpenOnComplete()
    {
        doorState = doorStates.open;
    }

    public void CloseOnComplete()
    {
        doorState = doorStates.closed;
    }

}
