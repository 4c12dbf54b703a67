using UnityEngine;

public class objPushWallTrigger : MonoBehaviour
{
    public bool characterOnly = true;
    public bool canBePushed = true;
    [SerializeField] private objPushWall myWall;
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

        if (canBePushed)
        {
            
            // Only layers 6 and 10 push. attemptRotate also requires the wall to be non-magnetic.
            if (collision.gameObject.layer == 10 || collision.gameObject.layer == 6)
            {
                myWall.attemptRotate();
            }
        }
            
    }

}
