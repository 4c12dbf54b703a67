using UnityEngine;

public class progressData
{
    public bool[] keysCollectedSave;

    public progressData(bool[] keysCollected)
    {
        keysCollectedSave = keysCollected;
    }

    //Prints every option in a single line
    public override string ToString() => $"{keysCollectedSave}";
}
