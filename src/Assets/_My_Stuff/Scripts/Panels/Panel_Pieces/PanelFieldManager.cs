/*
 * Caches the AreaEffector2D of three effector objects and applies tag, collider mask, layer and
 * active changes to them as one field. PanelFunctions calls it when the panel changes colour or
 * turns on and off.
 */
using UnityEngine;

public class PanelFieldManager : MonoBehaviour
{
    [SerializeField] private GameObject mainEffectorObj;
    [SerializeField] private GameObject rightEffectorObj;
    [SerializeField] private GameObject leftEffectorObj;

    private AreaEffector2D mainEffector;
    private AreaEffector2D rightEffector;
    private AreaEffector2D leftEffector;

    // Start is called before the first frame update
    void Start()
    {
        GetComponents();
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    private void GetComponents()
    {
        mainEffector = mainEffectorObj.GetComponent<AreaEffector2D>();
        leftEffector = leftEffectorObj.GetComponent<AreaEffector2D>();
        rightEffector = rightEffectorObj.GetComponent<AreaEffector2D>();

       
    }

    public void changeTheTag(string newTag)
    {
        // Only the main effector object gets the new tag; the side effectors keep theirs.
        mainEffectorObj.tag = newTag;
    }

    public void changeTheColliderMask(LayerMask newMask)
    {
        // Start has not run in edit mode, so the cached effectors would still be unassigned; they
        // are fetched here first.
        if (!Application.isPlaying) GetComponents();

        mainEffector.colliderMask = newMask;
        leftEffector.colliderMask = newMask;
        rightEffector.colliderMask = newMask;
    }

    public void changeTheLayer(int newLayer)
    {
        mainEffectorObj.layer = newLayer;
        leftEffectorObj.layer = newLayer;
        rightEffectorObj.layer = newLayer;
    }

    public void toggleEffectors(bool on)
    {
        mainEffectorObj.SetActive(on);
        leftEffectorObj.SetActive(on);
        rightEffectorObj.SetActive(on);
    }
}
