using UnityEngine;

public class Parallax : MonoBehaviour
{
    float startPos;
    public GameObject cam;
    public float parallaxAmount;
    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.position.x;
        // Replaces any inspector value with the main camera.
        cam = Camera.main.gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        if (cam != null)
        {
            // A camera at x 10 with an amount of 0.5 shifts this 5 units from where it started.
            float dist = (cam.transform.position.x * parallaxAmount);

            transform.position = new Vector3(startPos + dist, transform.position.y, transform.position.z);
        }
    }
}
