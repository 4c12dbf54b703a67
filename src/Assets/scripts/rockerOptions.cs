/*
 * Inspector buttons, drawn after the inspector by MyBox, forward swap, flip and toggle to the
 * first rockerButton found on this object or its children. When no rockerButton is found they do
 * nothing.
 */
using UnityEngine;
using MyBox;

public class rockerOptions : MonoBehaviour
{
    [ButtonMethod(ButtonMethodDrawOrder.AfterInspector)]
    void swapOnAndOff()
    {
        if(GetComponentInChildren<rockerButton>() != null)
        {
            GetComponentInChildren<rockerButton>().swap();
        }
    }

    [ButtonMethod(ButtonMethodDrawOrder.AfterInspector)]
    void flipDirection()
    {
        if(GetComponentInChildren<rockerButton>() != null)
        {
            GetComponentInChildren<rockerButton>().flip();
        }    
    }    

    [ButtonMethod(ButtonMethodDrawOrder.AfterInspector)]
    void makeOnOff()
    {
        if (GetComponentInChildren<rockerButton>() != null)
        {
            GetComponentInChildren<rockerButton>().toggle();
        }    
    }    
}
