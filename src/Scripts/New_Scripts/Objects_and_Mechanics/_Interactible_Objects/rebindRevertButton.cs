using UnityEngine;

public class rebindRevertButton : MonoBehaviour
{
    private rebindControl myRebinder;

    [SerializeField] private UnityEngine.InputSystem.InputActionAsset defaults;
    public  string path;
    public string defaultPath;
    // Start is called before the first frame update
    void Start()
    {
        myRebinder = GetComponentInParent<rebindControl>();
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log("Hello?");
        // Re-reads the display string every frame. bindingIndex must be within the action's
        // bindings, or this throws.
        path = myRebinder.actionToBind.action.bindings[myRebinder.bindingIndex].ToDisplayString();
    }
}
