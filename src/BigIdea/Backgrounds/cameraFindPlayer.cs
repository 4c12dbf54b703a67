/*
 * On start, finds the object tagged Player and makes the virtual camera on this same object follow
 * it; both must exist.
 */
using UnityEngine;
using Cinemachine;



public class cameraFindPlayer : MonoBehaviour
{
    Transform thePlayer;

    CinemachineVirtualCamera myCamera;

    Camera mainCamera;
    void Start()
    {
        thePlayer = GameObject.FindGameObjectWithTag("Player").transform;
        myCamera = GetComponent<CinemachineVirtualCamera>();
        myCamera.Follow = thePlayer;

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
