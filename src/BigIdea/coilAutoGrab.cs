using UnityEngine;

public class coilAutoGrab : MonoBehaviour
{
    [SerializeField] Character.Carry carryScript;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only objects on layer 12 are grabbed, and the root object is carried rather than the
        // collider that was touched.
        if (collision.gameObject.layer == 12)
        {
            carryScript.theObject = collision.gameObject.transform.root.gameObject;
            carryScript.pickupObject();
        }
    }
}
