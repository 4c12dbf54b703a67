/*
 * Places this object relative to a tagged marker. An intro camera sits 6 units above the spawn
 * point, and any other camera sits 7 units below the level ender, with z forced to 0. It runs on
 * Start and from an inspector button.
 */
using UnityEngine;
using MyBox;

public class cameraSnapper : MonoBehaviour
{
    [SerializeField] bool introCamera;

    // Start is called before the first frame update
    void Start()
    {
        snapCamera();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    [ButtonMethod(ButtonMethodDrawOrder.AfterInspector)]
    void snapCamera()
    {
        if (introCamera)
        {
            // If no object carries the tag, the position is left unchanged; e.g. a spawn point at
            // (4,2) puts this object at (4,8,0).
            if (GameObject.FindGameObjectWithTag("Spawn Point"))
            {
                Transform target = GameObject.FindGameObjectWithTag("Spawn Point").transform;
                this.transform.localPosition = new Vector3(target.position.x,
                                                                                    target.position.y + 6,
                                                                                    0);
            }
            
        }
        else
        {
            if (GameObject.FindGameObjectWithTag("Level Ender"))
            {
                Transform target = GameObject.FindGameObjectWithTag("Level Ender").transform;
                this.transform.localPosition = new Vector3(target.position.x,
                                                                                target.position.y - 7,
                                                                                0);
            }
        }
        
    }
}
