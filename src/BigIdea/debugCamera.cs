using UnityEngine;
using Cinemachine;

public class debugCamera : MonoBehaviour
{
    [SerializeField] bool debugging;
    CinemachineVirtualCamera debugCam;
    // Start is called before the first frame update
    void Start()
    {
        debugCam = GetComponent<CinemachineVirtualCamera>();

        // With no Manager-tagged object in the scene, this camera takes priority 3000 so it is
        // chosen; otherwise -1 keeps it below the others.
        if (GameObject.FindGameObjectWithTag("Manager") == null)
        {
            debugging = true;
            debugCam.Priority = 3000;
        }
        else
        {
            debugging = false;
            debugCam.Priority = -1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
