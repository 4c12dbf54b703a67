/*
 * Forwards editor-facing actions to a hidden touchSwitch reference and keeps its own copy of
 * startOn. toggleStartState flips that copy and then the switch's start state. _resetMe turns the
 * switch off.
 */
using MyBox;
using UnityEngine;

public class touchSwitchOptions : MonoBehaviour
{

  [SerializeField,ReadOnly] public bool startOn;
    [SerializeField, HideInInspector] private touchSwitch mySwitch;


    public void toggleStartState()
    {
      // This flag is flipped on its own here. touchSwitch instead sets its startOn from its
      // current on state.
      startOn = !startOn;
        mySwitch.toggleStartState();
    }
    public void _resetMe()
    {
     
        mySwitch._turnButtonOff();
    }
}
