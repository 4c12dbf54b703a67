using UnityEngine;

/// <summary>
/// Runs in the editor too, so the bars follow their partners while the scene is being edited.
/// </summary>
[ExecuteAlways]
public class scissorBar : MonoBehaviour
{
    [SerializeField] bool manual;
    [SerializeField] bool copyRoot;
    [SerializeField] Transform myFriend;
    [SerializeField] Transform theRoot;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // With manual set the rotation is left alone. Otherwise x and y are zeroed each frame and
        // z either copies theRoot or is the negated z of myFriend, so paired bars turn in opposite
        // senses.
        if (!manual)
        {

            if (copyRoot)
            {
                transform.localEulerAngles = new Vector3(0, 0, theRoot.localEulerAngles.z);
            }
            else
            {
                transform.localEulerAngles = new Vector3(0, 0, -myFriend.localEulerAngles.z);
            }
        }
    }
}
