/*
 * Configures a block's physics, shape and visuals in the editor from its type, size and weight
 * settings. changeBlockType calls one of four make methods when blockType differs from the last
 * applied currentBlockType. Each make method sets the lock flags, joint tuning, weight and pulley
 * or trolley visibility. It then calls updateConstraints to turn the locks into Rigidbody2D
 * constraints and resizeBlock to fit colliders, sprites, particles, the joint anchor and the
 * optional electro magnet to blockWidth and blockHeight. Colour changes toggle the colour script
 * and move the block's GameObject between layers 12 and 13.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using MyBox;

public class blockFunctions : MonoBehaviour
{
    public enum Type { Horizontal, Vertical, Freeform, Wheeled }

    [Header("Size")]
    [SerializeField, Range(2f, 20f)] public int blockWidth = 4;
    [SerializeField, Range(2f, 20f)] public int blockHeight = 4;

    [Header("Weight")]
    [SerializeField] public float blockWeightNormal = 2;
    [SerializeField] public float blockWeightConnected = 2;
    [SerializeField] public float blockDrag = 2;
    [SerializeField] public float blockAngularDrag = 2;

    [Header("Constraints")]
    [SerializeField] public bool lockX;
    /// <summary>
    /// Set only by the make methods and shown read-only in the inspector.
    /// </summary>
    [ReadOnly][SerializeField] bool lockY;
    [SerializeField] bool lockRotation = true;

    [Header("Electro Magnet")]
    [SerializeField] bool hasElectroMagnet;
    /// <summary>
    /// Shown only when hasElectroMagnet is ticked, and resizeBlock reads both only in that case.
    /// </summary>
    [ConditionalField("hasElectroMagnet"), SerializeField] GameObject electroMagnet;
    [ConditionalField("hasElectroMagnet"), SerializeField] PanelFunctions emFunctions;

    [SerializeField] public Type blockType;
    /// <summary>
    /// The last type applied by a make method. changeBlockType compares it to blockType so an
    /// unchanged type is not reapplied.
    /// </summary>
    [HideInInspector] public blockFunctions.Type currentBlockType;
    /// <summary>
    /// Chooses in resizeBlock whether the pulley spans the block's width or its height.
    /// </summary>
    [HideInInspector] public bool blockIsHorizontal;

    [HideInInspector] public bool blockIsRed = true;

    /// <summary>
    /// References to this block's parts, hidden in the inspector. The methods below use them
    /// without null checks, so each must be assigned.
    /// </summary>
    [HideInInspector][SerializeField] attractiveBlock blockStats;
    [HideInInspector][SerializeField] Rigidbody2D blockRB;
    [HideInInspector][SerializeField] GameObject blockGO;
    [HideInInspector][SerializeField] BoxCollider2D blockBox;
    [HideInInspector][SerializeField] SpriteRenderer blockSR;
    [HideInInspector][SerializeField] SpriteRenderer colourSR;
    [HideInInspector][SerializeField] SpriteRenderer highlightSR;
    [HideInInspector][SerializeField] PanelColour colourScript;
    [HideInInspector][SerializeField] GameObject pulleyGO;
    [HideInInspector][SerializeField] SpriteRenderer pulleySR;
    [HideInInspector][SerializeField] BoxCollider2D platformBR;
    [HideInInspector][SerializeField] BoxCollider2D squishableBR;
    [HideInInspector][SerializeField] GameObject platformGO;
    [HideInInspector][SerializeField] GameObject squishableGO;
    [HideInInspector][SerializeField] ParticleSystem sparklePS;
    [HideInInspector][SerializeField] ParticleSystem impactPS;
    [HideInInspector][SerializeField] ParticleSystem upImpactPS;
    [HideInInspector][SerializeField] GameObject downImpactPSGO;
    [HideInInspector][SerializeField] GameObject upImpactPSGO;
    [HideInInspector][SerializeField] TargetJoint2D myTarget;
    /// <summary>
    /// Shown only for Wheeled blocks.
    /// </summary>
    [SerializeField] GameObject trolley;




    /// ///////////////////////////////// Set Horizontal Values //////////////////////////////////////////////////////////////////////////////////
    public void makeBlockHorizontal()
    {
        currentBlockType = Type.Horizontal;
        blockType = Type.Horizontal;
        platformGO.SetActive(true);
        squishableGO.SetActive(true);

        pulleyGO.SetActive(true);
        pulleyGO.transform.localEulerAngles = Vector3.zero;
        trolley.SetActive(false);

        blockIsHorizontal = true;

        // Horizontal blocks get a normal weight of 1000 against 3 for the other types. They lock Y
        // instead of X, so they move only sideways.
        blockWeightNormal = 1000;
        blockDrag = 2;

        // Joint tuning with less maxForce than the 500 used by Freeform and Wheeled. Vertical
        // leaves the current values.
        myTarget.maxForce = 200;
        myTarget.frequency = 5;
        myTarget.dampingRatio = 1;

        lockX = false;
        lockY = true;
        lockRotation = true;
        // resizeBlock repeats this only in edit mode, so this call is what applies the locks
        // during play.
        updateConstraints();

        resizeBlock();
    }



    /// ///////////////////////////////// Set Vertical Values //////////////////////////////////////////////////////////////////////////////////
    public void makeBlockVertical()
    {
        currentBlockType = Type.Vertical;
        blockType = Type.Vertical;

        pulleyGO.transform.localEulerAngles = new Vector3(0, 0, 270);
        pulleyGO.SetActive(false);
        trolley.SetActive(false);

        blockIsHorizontal = false;

        blockWeightNormal = 3;

        // Vertical and Freeform use the same locks: X frozen, Y free, rotation frozen.
        lockX = true;
        lockY = false;
        lockRotation = true;
        platformGO.SetActive(true);
        squishableGO.SetActive(true);
        updateConstraints();

        resizeBlock();
    }



    /// ///////////////////////////////// Set Free Values //////////////////////////////////////////////////////////////////////////////////
    public void makeBlockFreeform()
    {
        currentBlockType = Type.Freeform;
        blockType = Type.Freeform;

        lockX = true;
        lockY = false;
        lockRotation = true;
        pulleyGO.SetActive(false);
        trolley.SetActive(false);

        myTarget.maxForce = 500;
        myTarget.frequency = 5;
        myTarget.dampingRatio = 1;

        blockWeightNormal = 3;

        updateConstraints();

        resizeBlock();
    }



    /// ///////////////////////////////// Set Wheeled Values //////////////////////////////////////////////////////////////////////////////////
    public void makeBlockWheeled()
    {
        currentBlockType = Type.Wheeled;
        blockType = Type.Wheeled;

        // No position locks, so Wheeled blocks move on both axes while staying upright.
        lockX = false;
        lockY = false;
        lockRotation = true;
        pulleyGO.SetActive(false);
        trolley.SetActive(true);

        myTarget.maxForce = 500;
        myTarget.frequency = 5;
        myTarget.dampingRatio = 1;

        blockWeightNormal = 3;

        updateConstraints();

        resizeBlock();
    }



    //// ///////////////////////////////////////////////////////////////////////////////////////////////////////////////////////



    /// ///////////////////////////////// Change Block Type //////////////////////////////////////////////////////////////////////////////////
    public void changeBlockType()
    {
        // Works only in edit mode and only when the type has changed. Each branch updates
        // currentBlockType, so a repeat call does nothing.
        if (Application.isPlaying == false && currentBlockType != blockType)
        {
            if (blockType == Type.Horizontal)
            {
                makeBlockHorizontal();
            }

            if (blockType == Type.Vertical)
            {
                makeBlockVertical();
            }

            if (blockType == Type.Freeform)
            {
                makeBlockFreeform();
            }

            if (blockType == Type.Wheeled)
            {
                makeBlockWheeled();
            }
        }
    }



    /// /////////////////////////////////// Resize Block /////////////////////////////////////////////////////////////////////////////////
    public void resizeBlock()
    {
        // Everything below runs only in edit mode, and during play the call does nothing. For
        // example, a 6 by 4 block gets a 5.8 by 3.8 box, 0.2 smaller on each axis than its
        // sprites.
        if (Application.isPlaying == false)
        {
            // Define square
            blockBox.size = new Vector2(blockWidth - .2f, blockHeight - .2f);

            // Assign weights
            blockStats.connectedMass = blockWeightConnected;
            blockStats.normalMass = blockWeightNormal;
            // The body starts at the normal weight, and attractiveBlock switches to connectedMass
            // while attached.
            blockRB.mass = blockStats.normalMass;
            blockRB.gravityScale = 4.2f;
            blockRB.drag = blockDrag;
            blockRB.angularDrag = blockAngularDrag;

            // Resize Sprites
            colourSR.size = new Vector2(blockWidth, blockHeight);
            highlightSR.size = new Vector2(blockWidth, blockHeight);
            blockSR.size = new Vector2(blockWidth, blockHeight);

            if (blockIsHorizontal == true)
            {
                // The pulley runs 4 units past the side it travels along, at a fixed thickness of
                // 2; width 6 gives 10.
                pulleySR.size = new Vector2(blockWidth + 4, 2);
            }

            else
            {
                pulleySR.size = new Vector2(blockHeight + 4, 2);
            }

            // Resize Particle Systems
            Vector2 impactOffset = new Vector2(0, blockHeight / 2f - .5f - .05f);
            // The offset is half the height minus 0.55, so the 1-unit strips sit just inside the
            // top and bottom edges; height 4 puts them at +1.45 and -1.45, each 0.3 narrower than
            // the block.
            platformBR.offset = impactOffset;
            squishableBR.offset = -impactOffset;
            platformBR.size = new Vector2(blockWidth - .3f, 1);
            squishableBR.size = new Vector2(blockWidth - .3f, 1);
            ParticleSystem.ShapeModule sparkle = sparklePS.shape;
            sparkle.scale = new Vector3(blockWidth, blockHeight);
            ParticleSystem.ShapeModule impact = impactPS.shape;
            // blockWidth/2 is integer division, so width 5 gives 2 + 1 = 3, the same as width 4.
            impact.scale = new Vector3(blockWidth/2 + 1, impact.scale.y);
            ParticleSystem.ShapeModule upImpact = upImpactPS.shape;
            upImpact.scale = new Vector3(blockWidth/2 + 1, upImpact.scale.y);
            // The impact emitters sit exactly on the top and bottom edges.
            upImpactPSGO.transform.localPosition = new Vector3(0, blockHeight/2f);
            downImpactPSGO.transform.localPosition = new Vector3(0, -(blockHeight / 2f));


            // The joint anchors at the block's top edge.
            myTarget.anchor = new Vector2(0, blockHeight / 2f);
            if (hasElectroMagnet == true)
            {
                // The electro magnet sits half a unit inside the bottom edge, with a panel 2
                // narrower than the block.
                electroMagnet.transform.localPosition = new Vector3(0, -(blockHeight / 2f -.5f));
                emFunctions.panelWidth = blockWidth - 2;
            }
            if (blockType == Type.Wheeled)
            {
                // The trolley object must carry a trolleyScript, which resizes the trolley itself.
                trolley.GetComponent<trolleyScript>().resizeTrolley();
            }
            updateConstraints();
        }
    }



    /// ///////////////////////////////// Assign Constrainst //////////////////////////////////////////////////////////////////////////////////
    public void updateConstraints()
    {
        // The four handled flag combinations map to constraints. Any other combination logs a
        // message and leaves the constraints unchanged.
        if (lockX == true && lockY == false && lockRotation == true)
        {
            blockRB.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX;
        }

        else if (lockX == false && lockY == true && lockRotation == true)
        {
            blockRB.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;
        }

        else if (lockX == false && lockY == false && lockRotation == true)
        {
            blockRB.constraints = RigidbodyConstraints2D.FreezeRotation;
        }

        else if (lockX == false && lockY == false && lockRotation == false)
        {
            blockRB.constraints = RigidbodyConstraints2D.None;
        }

        else
        {
            Debug.Log("Something's gone wrong with Rigidbody constraints, fix this script");
        }

        // Only a Freeform block with rotation free hides the platform and squishable strips.
        if (blockType != Type.Freeform)
        {
            platformGO.SetActive(true);
            squishableGO.SetActive(true);
        }

        else
        {
            if (lockRotation == true)
            {
                platformGO.SetActive(true);
                squishableGO.SetActive(true);
            }

            else
            {
                platformGO.SetActive(false);
                squishableGO.SetActive(false);
            }
        }
    }



    //// //////////////////////////////////// Change Colour Function //////////////////////////////////////////////////////
    public void changeColour()
    {
        // Flips between the two colours, starting from red.
        if (blockIsRed == true)
        {
            changeToBlue();
        }

        else
        {
            changeToRed();
        }
    }


    public void changeToRed()
    {
        blockIsRed = true;
        colourScript.setColours(true);
        // The colour also sets the layer of blockGO: red is 13 and blue is 12.
        blockGO.layer = 13;
    }


    public void changeToBlue()
    {
        blockIsRed = false;
        colourScript.setColours(false);
        blockGO.layer = 12;
    }
}
