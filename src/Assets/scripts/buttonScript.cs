/*
 * Animates a pressure button and reports its state to buttonOptions. A trigger from a layer in
 * canTrigger tweens the cap down by pressDistance. When that tween completes, pressFinished plays
 * a sound, raises the light and calls buttonPressedDown. Each frame, Update looks for any
 * canTrigger collider within resetRadius of resetPosition; once nothing is there, the cap tweens
 * back and resetFinished reports buttonLiftedUp.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Experimental.Rendering.Universal;

public class buttonScript : MonoBehaviour
{
    public bool buttonIsUp = true;
    public bool buttonIsOn;

    [SerializeField] Color onColour;
    [SerializeField] Color offColour;
    [SerializeField] LayerMask canTrigger;
    [SerializeField] Light2D myLight;

    [SerializeField] Transform buttonTransform;
    [SerializeField] SpriteRenderer buttonSprite;
    [SerializeField] float pressDistance;
    float originalDistance;
    [SerializeField] float pressSpeed;
    [SerializeField] Ease pressEase;

    [SerializeField] Vector3 resetPosition;
    [SerializeField] float resetRadius;
    bool objectNearby;
    bool resettingInProgress;
    [SerializeField] buttonOptions myOptions;
    
    [SerializeField] AudioSource buttonDownSFX;
    [SerializeField] AudioSource buttonUpSFX;

    void Start()
    {
        originalDistance = transform.position.y;   
    }

    /// <summary>
    /// An editor shortcut that sets the pressed pose instantly, with no tween, sound or call to
    /// buttonOptions.
    /// </summary>
    [ContextMenu("Push Button In")]
    void push()
    {
        buttonTransform.localPosition = new Vector3(0, -pressDistance);
        buttonIsUp = false;
        buttonIsOn = true;
        buttonSprite.color = offColour;
    }

    private void Update()
    {
        // A zero-length cast with a zero direction acts as an overlap test of the circle.
        objectNearby = Physics2D.CircleCast(transform.position + resetPosition, resetRadius, Vector2.zero, 0, canTrigger);

        if (buttonIsUp == false && objectNearby == false)
        {
            resetButton();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (IsInLayerMask(collision.gameObject, canTrigger) == true)
        {
            if (buttonIsUp == true)
            {
                // buttonIsUp stays true until the press tween finishes, so a second entry during
                // the press restarts the tween instead of stacking a new one.
                buttonTransform.DOKill(); //one press at a time
                buttonTransform.DOLocalMoveY(-pressDistance, pressSpeed).SetEase(pressEase).OnComplete(pressFinished);
            }
        }
    }

    public void pressFinished()
    {
        buttonDownSFX.Play();
        DOTween.To(() => myLight.intensity, x => myLight.intensity = x, 1, .1f);
        myOptions.buttonPressedDown();
        // Marked down only after the press completes, so Update cannot start a reset mid-press.
        buttonIsUp = false;
    }

    public void resetButton()
    {
        // Update calls this every frame while the area is empty, and resettingInProgress keeps a
        // single return tween running.
        if (buttonIsUp == false && resettingInProgress == false)
        {
            resettingInProgress = true;
            buttonTransform.DOLocalMoveY(0, pressSpeed).SetEase(pressEase).OnComplete(resetFinished);
        }
    }

    void resetFinished()
    {
        buttonUpSFX.Play();
        DOTween.To(() => myLight.intensity, x => myLight.intensity = x, 0, .1f);
        myOptions.buttonLiftedUp();
        buttonIsUp = true;
        resettingInProgress = false;
    }

    public bool IsInLayerMask(GameObject obj, LayerMask layerMask)
    {
        // Tests the object's layer bit in the mask; layer 8 is 256.
        return ((layerMask.value & (1 << obj.layer)) > 0);
    }




    private void OnDrawGizmos()
    {
        // The gizmo shows the reset area, red while something in it blocks the reset.
        if (objectNearby == true)
        {
            Gizmos.color = Color.red;
        }

        else
        {
            Gizmos.color = Color.green;
        }
        
        Gizmos.DrawWireSphere(transform.position + resetPosition, resetRadius);
        Gizmos.color = Color.yellow;
    }
}
