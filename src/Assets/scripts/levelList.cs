/*
 * Holds only a public string array, sceneList, filled in the Inspector; it has no behaviour of its
 * own.
 */
using UnityEngine;

public class levelList : MonoBehaviour
{
    public string[] sceneList;
}
