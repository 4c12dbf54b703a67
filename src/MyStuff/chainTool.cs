/*
 * Stretches a two-point line renderer between two transforms. In the editor it follows them every
 * frame; in play mode it does so only while moveDuringUpdate is true, so false freezes the line
 * where it was last drawn.
 */
using UnityEngine;

[ExecuteAlways]
public class chainTool : MonoBehaviour
{
    [SerializeField] LineRenderer myLine;
    [SerializeField] Transform point1;
    [SerializeField] Transform point2;

    [SerializeField]bool moveDuringUpdate = true;
    // Update is called once per frame
    void Update()
    {
        if (!Application.isPlaying)
        {
            
            myLine.SetPosition(0, point1.position);
            myLine.SetPosition(1, point2.position);
        }
        else
        {
            if (moveDuringUpdate)
            {
                myLine.SetPosition(0, point1.position);
                myLine.SetPosition(1, point2.position);
            }
        }
        
    }
}
