/*
 * Sets the pixel perfect camera's reference resolution once at start, from the tagged cameras it
 * finds: 1280x720 for a follow camera, 1920x1080 for a frame camera, and 1600x900 when neither
 * exists. When both exist it only logs and leaves the resolution unchanged.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class pixelPerfectFixer : MonoBehaviour
{
    [SerializeField] PixelPerfectCamera ppc;
    // Start is called before the first frame update
    void Start()
    {
        if (GameObject.FindGameObjectWithTag("Follow Camera") && GameObject.FindGameObjectWithTag("Frame Camera"))
        {
            Debug.Log("Error: Both camera types are used concurrently. Please fix!");
        }
        else if (GameObject.FindGameObjectWithTag("Follow Camera"))
        {
            ppc.refResolutionX = 1280;
            ppc.refResolutionY = 720;
        }
        else if (GameObject.FindGameObjectWithTag("Frame Camera"))
        {
            ppc.refResolutionX = 1920;
            ppc.refResolutionY = 1080;
        }
        else
        {
            ppc.refResolutionX = 1600;
            ppc.refResolutionY = 900;
        }
    }
}
