using UnityEngine;

public class decorScrew : MonoBehaviour
{
    endTheLevel levelEndScript;
    Rigidbody2D myRB;
    bool increaseGravityChecker;
    // Start is called before the first frame update
    void Start()
    {
        myRB = GetComponent<Rigidbody2D>();
        levelEndScript = GameObject.FindGameObjectWithTag("Level Ender").GetComponent<endTheLevel>();
    }

    // Update is called once per frame
    void Update()
    {
        // The checker is never set and stays false, so this frees the screw once the level ender's
        // increaseGravity turns true.
        if (levelEndScript.increaseGravity != increaseGravityChecker) 
        {
            myRB.constraints = RigidbodyConstraints2D.None;
        }
    }
}
