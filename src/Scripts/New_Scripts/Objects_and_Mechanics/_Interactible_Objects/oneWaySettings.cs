/*
 * Runs in edit mode and play mode. It sizes the platform's two sprite renderers and its edge
 * collider to platformLength, and forwards toggle, drop and raise calls to the linked
 * oneWayPlatform. OnValidate only sets a flag, and the resize is applied on the next Update.
 * editorSwapPlatform flips the platform and ConnectMe.startOn together.
 */
using UnityEngine;
using MyBox;

[ExecuteAlways]
public class oneWaySettings : MonoBehaviour
{

    [SerializeField] [Range(2, 40)] private int platformLength = 4;

    [ReadOnly]
    [SerializeField]
    public bool startUp;

    private bool validated;
    
    [SerializeField] [HideInInspector] private SpriteRenderer mySR;
    [SerializeField] private SpriteRenderer myWhiteSR;

    [SerializeField] [HideInInspector] private EdgeCollider2D myEC;
    [HideInInspector] public Vector2[] points = new Vector2[2];

    [SerializeField] [HideInInspector] private oneWayPlatform myPlatform;
    [SerializeField] [HideInInspector] private ConnectMe myConnect;


    void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnValidate()
    {
        
        // Only a flag is set here; the renderer and collider changes wait for the next Update.
        validated = true;
    }

    // Update is called once per frame
    void Update()
    {

        if (validated)
        {
            mySR.size = new Vector2(platformLength, 2);
            myWhiteSR.size = new Vector2(platformLength, 2);


            // The edge spans the sprite width centred on the origin, e.g. length 4 gives points
            // (-2, 0) and (2, 0).
            points[0] = new Vector2(-(mySR.size.x/2), 0);
            points[1] = new Vector2((mySR.size.x/2), 0);
            myEC.points = points;
            validated = false;
        }

    }

    public void _togglePlatform()
    {
        myPlatform._toggleDrop();
    }

    public void _dropPlatform()
    {
        myPlatform._dropPlatform();
    }
    public void _raisePlatform()
    {
        myPlatform._raisePlatform();
    }

    public void editorSwapPlatform()
    {
        // When startUp is true the platform is dropped and startUp becomes false; startOn is
        // always set opposite to the new startUp.
        if (startUp)
        {
            myPlatform.editorSwap(true);
            startUp = false;
            myConnect.startOn = true;
        }
        else
        {
            myPlatform.editorSwap(false);
            startUp = true;
            myConnect.startOn = false;
        }
    }

}
