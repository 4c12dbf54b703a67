/*
 * Handles the editor-side setup of a conveyor belt. Inspector edits set a flag through OnValidate,
 * and the next edit-mode Update resizes the sprite, collider and end caps and copies the speed
 * into conveyerBeltScript. toggleStartingPower flips whether the belt and its connector start
 * powered, and a gizmo arrow shows the belt's direction.
 */
using UnityEngine;
using MyBox;

[ExecuteAlways]
public class conveyerBeltOptions : MonoBehaviour
{
    [SerializeField][Range(-10,10)] public int startingSpeed = 1;
    [SerializeField][Range(1,30)] public int beltSize = 1;
    [ReadOnly] public bool startOn = true;

    bool validated;

    [Header("Components")]
    [SerializeField] bool revealComponents;

    /// <summary>
    /// These references stay hidden in the inspector until revealComponents is ticked.
    /// </summary>
    [ConditionalField("revealComponents")][SerializeField]BoxCollider2D mySurfaceCollider;
    [ConditionalField("revealComponents")][SerializeField]SpriteRenderer mySR;

    [ConditionalField("revealComponents")][SerializeField] GameObject leftCap;
    [ConditionalField("revealComponents")][SerializeField] GameObject rightCap;

    [ConditionalField("revealComponents")][SerializeField] public conveyerBeltScript myScript;
    [ConditionalField("revealComponents")][SerializeField] public ConnectMe myConnector;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (validated)
        {
            if (!Application.isPlaying)
            {
                mySR.size = new Vector2(beltSize, 1);
                mySurfaceCollider.size = new Vector2(beltSize, 1);

                // The caps sit half a unit past each end, e.g. beltSize 4 puts them at -2.5 and
                // 2.5.
                leftCap.transform.localPosition = new Vector3(-(beltSize / 2f) - .5f, 0, 0);
                rightCap.transform.localPosition= new Vector3(beltSize / 2f + .5f, 0, 0);

                myScript.startingBeltSpeed = startingSpeed;
                myScript.beltSpeed = startingSpeed;

                // Cleared so the layout is applied once per inspector change; in play mode the
                // flag stays set and nothing is applied.
                validated = false;
            }
        }
    }

    public void toggleStartingPower()
    {
        if (!startOn)
        {
            startOn = true;
            myScript.startOn = true;
            myScript.beltOn = true;
            myConnector.forceStartOn();
        }
        else
        {
            startOn = false;
            myScript.startOn = false;
            myScript.beltOn = false;
            myConnector.forceStartOff();
        }
    }
    void OnValidate()
    {
        validated = true;
    }

    private void OnDrawGizmos()
    {
        // A speed of zero draws the right arrow.
        if (startingSpeed < 0)
        {
            Gizmos.DrawIcon(this.transform.localPosition + Vector3.left, "d_LeftArrow@2x", true);
        }
        else
        {
            Gizmos.DrawIcon(this.transform.localPosition + Vector3.right, "d_RightArrow@2x", true);
        }
        
    }

}
