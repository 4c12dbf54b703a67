using UnityEngine;

public class hubDoorScreen : MonoBehaviour
{
    progressManager progressScript;
    [SerializeField] public int levelKeyID;
    [SerializeField] GameObject screen;

    // Start is called before the first frame update
    void Start()
    {
        // This needs a Manager object. keysCollected must have an entry at levelKeyID.
        progressScript = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<progressManager>();

        // The screen is hidden once that level's key is held.
        if(progressScript.keysCollected[levelKeyID])
        {
            screen.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
