/*
 * Tracks which of five keys have been collected through a progressSaveLoad component on the same
 * object. It loads at start and saves after every collection. totalKeysCollected is always
 * recounted from the array rather than incremented.
 */
using UnityEngine;

public class progressManager : MonoBehaviour
{
    public bool[] keysCollected = new bool[5];

    public int totalKeysCollected;

    private progressSaveLoad saveLoadScript;

    // Start is called before the first frame update
    void Start()
    {
        saveLoadScript = GetComponent<progressSaveLoad>();

        saveLoadScript.LoadData();

        // This count runs after LoadData, so the total matches the array as it stands after
        // loading.
        totalKeysCollected = count(keysCollected, true);
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void collectKey(int keyID)
    {
        // keyID must be from 0 to 4 for the default array; collecting the same key twice leaves
        // the total unchanged.
        keysCollected[keyID] = true;
        totalKeysCollected = count(keysCollected, true);
        saveLoadScript.SaveData();
    }

    /// <summary>
    /// Returns how many entries equal flag, e.g. {true, false, true, false, false} with true gives
    /// 2.
    /// </summary>
    public static int count(bool[] array, bool flag)
    {
        int counter = 0;

        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == flag)
            {
                counter++;
            }
        }

        return counter;
    }
}
