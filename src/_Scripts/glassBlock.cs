using UnityEngine;

[ExecuteAlways]
public class glassBlock : MonoBehaviour
{
    [SerializeField]
    [Range(1, 16)]
    private int size;

    [HideInInspector]
    [SerializeField]
    SpriteRenderer frame;

    [HideInInspector]
    [SerializeField]
    SpriteRenderer glass;

    [HideInInspector]
    [SerializeField]
    SpriteRenderer highlight;

    [SerializeField]
    BoxCollider2D myCollider;

    //----------

    bool validated; //used to recalculate and set inspector values

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // OnValidate only raises the flag; sizes are applied on the next Update, which also runs
        // in edit mode.
        if (validated)
        {
            frame.size = new Vector2(2, size);
            glass.size = new Vector2(2, size);
            highlight.size = new Vector2(2, size);

            myCollider.size = new Vector2(2, size);
            // Half the height, so the collider extends upward from the pivot, e.g. size 4 gives
            // offset 2.
            myCollider.offset = new Vector2(0, size / 2f);

            validated = false;
        }
    }

    private void OnValidate()
    {
        validated = true;

    }

}
