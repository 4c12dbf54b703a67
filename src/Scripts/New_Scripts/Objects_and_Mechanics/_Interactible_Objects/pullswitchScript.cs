/*
 * When grabbed, moves a child rigidbody down to distanceToDrop below its starting height and fires
 * the on event when it arrives. When released, it moves the rigidbody back up and fires the off
 * event. The sprite moves to a front sorting layer while held. Each move first kills the running
 * one, so a release during the drop cancels that drop's on event.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class pullswitchScript : MonoBehaviour
{
    [SerializeField] public UnityEvent onSwitchTurnedOn = new UnityEvent();
    [SerializeField] public UnityEvent onSwitchTurnedOff = new UnityEvent();

    [SerializeField] private SpriteRenderer mySR;

    private Rigidbody2D myRB;

    [SerializeField] private float distanceToDrop;
    [SerializeField] private float speedToDrop;
    [SerializeField] private float speedToRise;

    [SerializeField] private Ease outEaseType;
    [SerializeField] private Ease inEaseType;

    private float originalHeight;
    // Start is called before the first frame update
    void Start()
    {
        myRB = GetComponentInChildren<Rigidbody2D>();
        // The height is read from this transform, but the moves act on the child rigidbody toward
        // absolute targets.
        originalHeight = transform.position.y;
    }

    public void onGrabbed()
    {
        mySR.sortingLayerName = "Character";
        mySR.sortingOrder = 2;
        myRB.DOKill(); //stop rising
        // Example: originalHeight 5 and distanceToDrop 1.5 send the rigidbody to 3.5 over
        // speedToDrop seconds.
        myRB.DOMoveY(originalHeight - distanceToDrop, speedToDrop).SetEase(outEaseType).OnComplete(() => {switchTurnedOn();});
    }

    public void onReleased()
    {
        mySR.sortingLayerName = "Behind Floor Objects";
        mySR.sortingOrder = 0;
        myRB.DOKill(); //stop dropping
        myRB.DOMoveY(originalHeight, speedToRise).SetEase(inEaseType).OnComplete(() => {switchTurnedOff();});
    }

    public void switchTurnedOn()
    {
        onSwitchTurnedOn?.Invoke();
    }

    public void switchTurnedOff()
    {
        onSwitchTurnedOff?.Invoke();
    }
    // Update is called once per frame
    void Update()
    {
        
    }

}
