/*
 * Runs in edit and play mode, so each frame the background camera's orthographic size follows the
 * foreground camera's size plus a fixed offset, e.g. 5 + 2 = 7.
 */
using UnityEngine;
using Cinemachine;

[ExecuteAlways]
public class bgCamScript : MonoBehaviour
{
    [SerializeField] Camera backgroundCamera;
    [SerializeField] Camera foregroundCamera;
    [SerializeField] float cameraOffset;
    
    void Start()
    {
        
    }
    void Update()
    {
        backgroundCamera.orthographicSize = foregroundCamera.orthographicSize + cameraOffset;
    }

    public void cameraUpdate(ICinemachineCamera newCamera, ICinemachineCamera oldCamera)
    {
        
    }
}
