/*
 * Lays out a moving block in the editor. From distanceToMove, blockWidth and blockHeight it sizes
 * the block's colliders and sprites, and places position 2, the two bolts and the thread. It then
 * copies the speed and loop settings into the movingBox. resizeBlock acts only outside play mode
 * and when position2 is assigned. flipBolt toggles which end each bolt sits at and lays the block
 * out again.
 */
using DG.Tweening;
using MyBox;
using UnityEngine;
using UnityEngine.Tilemaps;

public class movingBoxSize : MonoBehaviour
{
    [SerializeField] bool useDifferentSpeedOnReturn;

    [Header("Type")]
    [SerializeField] bool loopAutomatically;

    [HideInInspector] [SerializeField] BoxCollider2D blockBox;
    [HideInInspector] [SerializeField] SpriteRenderer blockTopSR;
    [HideInInspector] [SerializeField] SpriteRenderer blockBottomSR;
    [HideInInspector] [SerializeField] BoxCollider2D platformBR;
    [HideInInspector] [SerializeField] BoxCollider2D squishableBR;
    [HideInInspector] [SerializeField] GameObject bottomMagnet;
    [HideInInspector] [SerializeField] PanelFunctions bottomMagFunc;
    [HideInInspector] [SerializeField] movingBox boxScript;
    [HideInInspector] [SerializeField] Transform littleBolt;
    [HideInInspector] [SerializeField] SpriteRenderer littleBoltRenderer;
    [HideInInspector] [SerializeField] Transform bigBolt;
    [HideInInspector] [SerializeField] SpriteRenderer bigBoltRenderer;
    [HideInInspector] [SerializeField] Transform threadTransform;
    [HideInInspector] [SerializeField] SpriteRenderer threadSR;
    [HideInInspector] [SerializeField] Transform position2;
    Vector2 littleBoltPos;
    Vector2 bigBoltPos;
    [HideInInspector] public bool boltFlipped;



    [Header("Distance")]
    [SerializeField] [Range(-50, 50)] public int distanceToMove = 4;

    [Header("Size")]
    [SerializeField] [Range(3, 20)] public int blockWidth = 4;
    [SerializeField] [Range(1, 20)] int blockHeight = 4; // How many cells tall the object will be;

    [Header("Speed")]
    [SerializeField] [Range(1, 15)] int blockSpeed = 4;
    [SerializeField, ConditionalField("useDifferentSpeedOnReturn")] [Range(1, 15)] int returnSpeed = 4;
    [SerializeField, ConditionalField("loopAutomatically")] [Range(1, 15)] int timeBeforeChangeDirection = 4;

    void Start()
    {
    }

    void Update()
    {
    }

    public void resizeBlock()
    {
        if (Application.isPlaying == false && position2 != null)
        {
            // Position 2 is offset horizontally only, by distanceToMove cells.
            position2.localPosition = new Vector2(distanceToMove, 0);

            // The solid collider is 0.2 smaller than the drawn size: a 4 by 4 block gets a 3.8 by
            // 3.8 box, and each half sprite is 4 by 3.
            blockBox.size = new Vector2(blockWidth - 0.2f, blockHeight - 0.2f);
            blockTopSR.size = new Vector2(blockWidth, blockHeight / 2f   + 1);
            blockBottomSR.size = new Vector2(blockWidth, blockHeight / 2f + 1);

            // Places the thin strips at the top and bottom faces. A height of 4 gives an offset of
            // 1.55, with the bottom strip mirrored at -1.55.
            Vector2 platformOffset = new Vector2(0, blockHeight / 2f - 0.5f + 0.05f);
            
            if (platformBR != null)
            {
                platformBR.offset = platformOffset;
                platformBR.size = new Vector2(blockWidth - 0.3f, 1);
            }
            
            if (squishableBR != null)
            {
                squishableBR.offset = -platformOffset;
                squishableBR.size = new Vector2(blockWidth - 0.3f, 1);
            }

            if (bottomMagnet != null)
            {
                // The bottom magnet panel is two cells narrower than the block, so the minimum
                // width of 3 gives 1.
                bottomMagFunc.panelWidth = blockWidth - 2;
            }

            // A distance of 0 falls to the else branch. For a positive distance the little bolt
            // sits 0.5 past the box's left edge and the big bolt 0.5 past position 2's right edge.
            // The thread spans width + distance + 2, so a width of 4 and a distance of 4 give a
            // 10-cell thread starting 3 cells left of centre.
            if (distanceToMove > 0)
            {
                littleBoltPos = new Vector2(boxScript.boxToMove.transform.position.x - (blockWidth / 2f) - 0.5f, boxScript.boxToMove.transform.position.y);
                bigBoltPos = new Vector2((position2.position.x + (blockWidth / 2f) + 0.5f), position2.position.y);
                threadTransform.localPosition = new Vector3(-(blockWidth / 2f) - 1, 0);
                threadSR.flipX = false;
                threadSR.size = new Vector2(blockWidth + (distanceToMove + 2), 1);
            }
            else
            {
                // Negative distances mirror the layout and flip the thread, using the distance's
                // absolute value for its length.
                bigBoltPos = new Vector2((boxScript.boxToMove.transform.position.x + (blockWidth / 2f) + 0.5f), boxScript.boxToMove.transform.position.y);
                littleBoltPos = new Vector2(position2.position.x - (blockWidth / 2f) - 0.5f, position2.position.y);
                threadTransform.localPosition = new Vector3(blockWidth / 2f + 1, 0);
                threadSR.flipX = true;
                threadSR.size = new Vector2(blockWidth + (Mathf.Abs(distanceToMove) + 2), 1);

            }

            // A flipped bolt pair swaps places without changing the computed positions.
            if (boltFlipped == true)
            {
                littleBolt.position = bigBoltPos;
                bigBolt.position = littleBoltPos;
            }
            else
            {
                littleBolt.position = littleBoltPos;
                bigBolt.position = bigBoltPos;
            }

            updateStats();

        }
    }

    public void updateStats()
    {
        boxScript.speedToMove = blockSpeed;

        // A return speed of 0 tells movingBox to use speedToMove in both directions.
        if (useDifferentSpeedOnReturn == true)
        {
            boxScript.speedToMoveBack = returnSpeed;
        }
        else
        {
            boxScript.speedToMoveBack = 0;
        }

        boxScript.loopMovement = loopAutomatically;
        // The wait is copied even when looping is off, in which case movingBox never uses it.
        boxScript.howLongToWait = timeBeforeChangeDirection;
    }

    public void flipBolt()
    {
        // The renderers are flipped opposite to the flag: flipX becomes true when boltFlipped is
        // cleared and false when it is set.
        if (boltFlipped == true)
        {
            boltFlipped = false;
            bigBoltRenderer.flipX = true;
            littleBoltRenderer.flipX = true;
        }
        else
        {
            boltFlipped = true;
            bigBoltRenderer.flipX = false;
            littleBoltRenderer.flipX = false;
        }
        resizeBlock();
    }
}
