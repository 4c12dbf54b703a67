/*
 * Shows which way a movingBox is heading by swapping a bar sprite and showing one of two light
 * beams. Update polls the mover each frame and calls a show method only when the computed state
 * differs from the displayed one. Start mirrors the bar when the box begins to the right of
 * position2.
 */
using UnityEngine;
using DG.Tweening;

public class lightBar : MonoBehaviour
{
    [SerializeField] Sprite noLights;
    [SerializeField] Sprite rightLight;
    [SerializeField] Sprite leftLight;

    [SerializeField] SpriteRenderer mySR;
    [SerializeField] movingBox moverScript;

    [SerializeField] GameObject leftLightBeam;
    [SerializeField] GameObject rightLightBeam;
    [SerializeField] Transform theBox;
    [SerializeField] Transform position2;

    /// <summary>
    /// curentState is what is displayed; newState is recomputed every frame and compared against
    /// it.
    /// </summary>
    [HideInInspector] public lightState curentState = lightState.Off;
    [HideInInspector] public lightState newState = lightState.Off;

    void Start()
    {
        if(theBox.position.x>position2.position.x)
        {
            mySR.flipX = true;
            // Beams sit half the sprite width in from the centre, less 0.5, e.g. size.x 4 puts
            // them at ±1.5. When mirrored, the right beam goes on the left side.
            rightLightBeam.transform.localPosition = new Vector3(-(mySR.size.x / 2 - 0.5f), 0);
            leftLightBeam.transform.localPosition = new Vector3(mySR.size.x / 2 - 0.5f, 0);
        }
        else
        {
            leftLightBeam.transform.localPosition = new Vector3(-(mySR.size.x / 2 - 0.5f), 0);
            rightLightBeam.transform.localPosition = new Vector3(mySR.size.x / 2 - 0.5f, 0);
        }
    }

    void Update()
    {
        if (moverScript.currentlyMoving)
        {
            // Heading to state Two shows the right light; any other moving state shows the left
            // light.
            if(moverScript.curentState == movingBox.movingState.Two)
            {
                newState = lightState.Right;
                if (newState != curentState)
                {
                    showRightLight();
                }
            }    
            else
            {
                newState = lightState.Left;
                if(newState != curentState)
                {
                    showLeftLight();
                }    
            }
        }
        else
        {
            newState = lightState.Off;
            if(newState != curentState)
            {
                turnOffLights();
            }    
        }
    }    

    /// <summary>
    /// Ends with both beams inactive and the unlit sprite.
    /// </summary>
    public void turnOffLights()
    {
        curentState = lightState.Off;
        mySR.sprite = noLights;
        leftLightBeam.SetActive(true);
        rightLightBeam.SetActive(false);
        leftLightBeam.SetActive(false);
    }    

    public void showLeftLight()
    {
        curentState = lightState.Left;
        mySR.sprite = leftLight;
        leftLightBeam.SetActive(true);
        rightLightBeam.SetActive(false);
    }    

    public void showRightLight()
    {
        curentState = lightState.Right;
        mySR.sprite = rightLight;
        rightLightBeam.SetActive(true);
        leftLightBeam.SetActive(false);
    }

    public enum lightState
    {
        Left,
        Right,
        Off
    }
}
