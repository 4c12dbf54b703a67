using UnityEngine;

/// <summary>
/// One entry per language. localiseTextFinder indexes it with the options' language value.
/// </summary>
public class localiseLanguageList : MonoBehaviour
{

    public localiseMenuStrings[] languages;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
