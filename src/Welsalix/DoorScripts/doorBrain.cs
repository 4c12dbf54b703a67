using UnityEngine;

public class doorBrain : MonoBehaviour
{
    public ObjectLight light1;
    public ObjectLight light2;
    public ObjectLight light3;
    public ObjectLight light4;

    objBoltDoors myDoorScript;
    // Start is called before the first frame update
    void Start()
    {
        myDoorScript = GetComponent<objBoltDoors>();
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame: all four lights on opens the doors and any light off closes them,
        // so one of these calls runs every frame.
        if (light1.lightIsOn && light2.lightIsOn && light3.lightIsOn && light4.lightIsOn)
        {
            myDoorScript.OpenDoors();
        }
        else
        {
            myDoorScript.CloseDoors();
        }
    }
}
