/*
 * Raises the shutters to open a door and lowers them to close it. The door trigger is enabled only
 * when the opening tween finishes, and it is disabled as closing starts. When the player enters
 * the trigger, the transition manager loads levelToLoad and the trigger switches off.
 */
using UnityEngine;
using DG.Tweening;

public class hubDoor : MonoBehaviour
{
    [SerializeField] Transform shutters;
    [SerializeField] float distanceToLift;
    [SerializeField] float durationToLift;
    [SerializeField] Ease easeForLift;
    Tween doorsMoving;
    transitionManager transitionM;
    [SerializeField] BoxCollider2D myDoorTrigger;
    /// <summary>
    /// World y of the shutters at Start; opening moves them to this plus distanceToLift and closing
    /// returns them here.
    /// </summary>
    float originalHeight;
    [SerializeField] public string levelToLoad;

    // Start is called before the first frame update
    void Start()
    {
        // With no Manager-tagged object, transitionM stays null and entering the door only
        // disables the trigger.
        if (GameObject.FindGameObjectWithTag("Manager") != null)
        {
            transitionM = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<transitionManager>();
        }    

        originalHeight = shutters.transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.layer==10) //PLAYER LAYER
        {
            if (transitionM != null) transitionM.loadNewLevel(levelToLoad,transitionManager.TransitionType.Magnet);
            // Disabling the trigger keeps one entry from starting a second load.
            myDoorTrigger.enabled = false;
        }
    }    

    public void openDoor()
    {
        // A tween still playing is killed so the new move starts from the shutters' current
        // height.
        if (doorsMoving != null)
        {
            if(doorsMoving.IsPlaying())
            {
                doorsMoving.Kill();
            }
        }

        doorsMoving = shutters.DOMoveY(originalHeight + distanceToLift, durationToLift).SetEase(easeForLift).OnComplete(doorOpened);
    }

    public void closeDoor()
    {
        if (doorsMoving != null)
        {
            if (doorsMoving.IsPlaying())
            {
                doorsMoving.Kill();
            }
        }

        Debug.Log("Setting doorway to INACTIVE");
        // Turned off before the shutters move down, so the player cannot enter while the door
        // closes.
        myDoorTrigger.enabled = false;

        doorsMoving = shutters.DOMoveY(originalHeight, durationToLift).SetEase(easeForLift).OnComplete(doorClosed);
    }

    void doorOpened()
    {
        Debug.Log("Setting doorway to ACTIVE");
        myDoorTrigger.enabled = true;
    }    

    void doorClosed()
    {
        
    }    
}
