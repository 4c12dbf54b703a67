using UnityEngine;

[ExecuteAlways]
public class scissorJoint : MonoBehaviour
{
    [SerializeField] float angleToForce = 44f;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Overwrites the local rotation every frame, in edit mode as well, so rotating the joint
        // by hand is undone.
        transform.localEulerAngles = new Vector3(0, 0, angleToForce);

    }
}
