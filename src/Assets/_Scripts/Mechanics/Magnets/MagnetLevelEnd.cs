using UnityEngine;

public class MagnetLevelEnd : MonoBehaviour
{
    //pop the magnet open and make it loose for the ultra magnet
    public void endLevel()
    {
        MagnetConnection connectScript = GetComponent<MagnetConnection>();
        connectScript.DisconnectMagnet(true);
        connectScript.attatchTo = ""; //sticks to nothing now

        Rigidbody2D myRB = GetComponent<Rigidbody2D>();
        myRB.isKinematic = false;
        myRB.constraints = RigidbodyConstraints2D.None;
    }
}
