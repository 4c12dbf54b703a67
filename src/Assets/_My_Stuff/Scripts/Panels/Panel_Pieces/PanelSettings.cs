/*
 * Runs in edit mode as well as play mode. For non-mighty panels it resizes the sprite, frame,
 * field colliders, mask, light, particles and colour-changer lights every frame. The sizes come
 * from PanelFunctions.panelWidth and the light's falloff offset y, which holds the negative field
 * height that PanelFunctions animates. It also writes the magnet positionRange on
 * PanelConnectionData, so everything follows the field as it eases.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

[ExecuteInEditMode]
public class PanelSettings : MonoBehaviour
{
    [SerializeField] private Transform bottomPoint;

    [SerializeField] private BoxCollider2D magneticFieldCollider;
    [SerializeField] private BoxCollider2D LeftCollider;
    [SerializeField] private BoxCollider2D RightCollider;

    [SerializeField] private SpriteRenderer spriteRenderer;

    [SerializeField] private Transform lightObject;
    [SerializeField] private Light2D myLight;
    [SerializeField] private Transform maskObject;

    [SerializeField] private Transform myChevronParticles;
    [SerializeField] private Transform myTrailParticles;


    [SerializeField] private ParticleSystem myTrailParticleSystem;

    [SerializeField] private PanelConnectionData myConnectionData;
    [SerializeField] private PanelFunctions topLevelScript;

    [SerializeField] private float myID;
    [SerializeField] private bool isMightyMagnet;

    [SerializeField] private Transform leftColourChangerLight;
    [SerializeField] private Transform rightColourChangerLight;

    [SerializeField] private SpriteRenderer frameSR;
    [SerializeField] private BoxCollider2D frameBC;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(!isMightyMagnet)
        {
            spriteRenderer.size = new Vector2(topLevelScript.panelWidth, 1);

            // Switch frames are one unit wider than the sprite and sit lower; other frames are two
            // units wider and nearly two tall.
            if (topLevelScript.isASwitch)
            {
                frameSR.size = new Vector2(topLevelScript.panelWidth + 1, 2);
                frameBC.offset = new Vector2(0, -0.34f);
                frameBC.size = new Vector2(topLevelScript.panelWidth + 1, 1);
            }
            else
            {
                frameSR.size = new Vector2(topLevelScript.panelWidth + 2, 2);
                frameBC.offset = new Vector2(0, 0.05f);
                frameBC.size = new Vector2(topLevelScript.panelWidth + 2, 1.9f);            
            }


            // The falloff y is negative, e.g. -10: the colliders are centred at -5 with height 10,
            // and the one-unit side colliders sit at plus and minus (width / 2 - 0.5), so 1 and -1
            // for width 3.
            float offsetHeight = myLight.shapeLightFalloffOffset.y / 2f;
            float magneticHeight = Mathf.Abs(myLight.shapeLightFalloffOffset.y);
            magneticFieldCollider.offset = new Vector2(0f, offsetHeight);
            LeftCollider.offset = new Vector2(-(spriteRenderer.size.x / 2 - 0.5f), offsetHeight);
            RightCollider.offset = new Vector2(spriteRenderer.size.x / 2 - 0.5f, offsetHeight);
            float width = spriteRenderer.size.x;
            magneticFieldCollider.size = new Vector2(width, magneticHeight);
            LeftCollider.size = new Vector2(1, magneticHeight);
            RightCollider.size = new Vector2(1, magneticHeight);

            bottomPoint.localPosition = new Vector2(0, myLight.shapeLightFalloffOffset.y);

            // Light scale x is the width divided by 1.41, e.g. 3 / 1.41 ≈ 2.13.
            lightObject.localScale = new Vector3((spriteRenderer.size.x / 1.41f), 1f);

            maskObject.localScale = new Vector3(spriteRenderer.size.x, magneticHeight);
            // The mask is centred half the field height below, minus another half unit: -5.5 for
            // height 10.
            maskObject.localPosition = new Vector3(0, -(magneticHeight / 2) - 0.5f);

            myConnectionData.positionRange = new Vector2(-(spriteRenderer.size.x / 2 - 0.5f), spriteRenderer.size.x / 2 - 0.5f);

            // Both particle emitters sit at the field's bottom end.
            myChevronParticles.localPosition = new Vector3(0, bottomPoint.localPosition.y, 0);
            myTrailParticles.localPosition = new Vector3(0, bottomPoint.localPosition.y, 0);
            var shape = myTrailParticleSystem.shape;
            // The trail emitter spans half the width on x.
            shape.scale = new Vector3(spriteRenderer.size.x / 2f, 1, 1);

            leftColourChangerLight.localPosition = new Vector3(-(topLevelScript.panelWidth / 2f - 0.5f), 0f, 0f);
            rightColourChangerLight.localPosition = new Vector3((topLevelScript.panelWidth / 2f - 0.5f), 0f, 0f);

        }
    }



    
}
