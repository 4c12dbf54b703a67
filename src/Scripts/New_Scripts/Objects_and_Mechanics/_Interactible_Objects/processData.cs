using UnityEngine;
using UnityEngine.Rendering.Universal;
using MyBox;

public class processData : MonoBehaviour
{

    private PostProcessingData myData;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Shows storeData as an inspector button drawn after the default fields.
    /// </summary>
    [ButtonMethod(MyBox.ButtonMethodDrawOrder.AfterInspector)]
    private void storeData()
    {
    }
}
