/*
 * Clicking any child in the Scene view selects this object instead.
 */
using UnityEngine;

[SelectionBase]
public class PanelPicker : MonoBehaviour
{
   
}
