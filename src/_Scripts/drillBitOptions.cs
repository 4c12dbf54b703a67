using UnityEngine;
using MyBox;

[ExecuteAlways]
public class drillBitOptions : MonoBehaviour
{
    [SerializeField]
    [Range(8, 30)]
    public int bitLength;

    [SerializeField]
    [Range(0, 3)]
    int angle; //will equal 0,1,2,3

    [HideInInspector]
    [SerializeField]
    public SpriteRenderer mySR;

    [HideInInspector]
    [SerializeField]
    public BoxCollider2D myBC;

    bool validated; //used to recalculate and set inspector values

    [SerializeField]
    float[] directions;

    //----------

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (validated)
        {
            mySR.size = new Vector2(bitLength, 1);
            myBC.size = new Vector2(bitLength, 1);
            validated = false;
        }
    }

    private void OnValidate()
    {
        if (angle < directions.Length) transform.eulerAngles = new Vector3(0, 0, directions[angle]); //a new drill bit has no directions yet

        validated = true;

    }
}
