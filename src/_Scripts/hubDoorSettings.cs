using UnityEngine;

public class hubDoorSettings : MonoBehaviour
{
    [SerializeField]
    string sceneToLoad;

    hubDoor myDoor;
    hubDoorScreen myScreen;

    private void Awake()
    {
        // Both a hubDoor and a hubDoorScreen must exist in the children.
        myDoor = GetComponentInChildren<hubDoor>();
        myScreen = GetComponentInChildren<hubDoorScreen>();

        myDoor.levelToLoad = sceneToLoad;

        // Key ID is the scene name's last character, so it must be a digit and IDs are single
        // digit.
        var levelString = sceneToLoad.Substring(sceneToLoad.Length - 1);

        myScreen.levelKeyID = int.Parse(levelString);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
