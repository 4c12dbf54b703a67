/*
 * Manages a row of tab pages and their buttons, with buttons[i] paired to tabs[i]; next and
 * previous move currentTab and press the neighbouring button, while selectTab shows one page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class uiTabScript : MonoBehaviour
{
    public GameObject[] tabs;
    public Button[] buttons;
    public int currentTab;

    public bool canChangeTab = true;

    public void setFirstElement(GameObject firstElement)
    {
        // Clearing first makes the call take effect even when firstElement is already selected.
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(firstElement);
    }

    public void enableTabButtons(bool enableThem)
    {
        canChangeTab = enableThem;
    }

    public void setTab(int tab)
    {
        currentTab = tab;
    }

    public void nextTab()
    {
        if(canChangeTab == true)
        {
            if(currentTab < tabs.Length - 1)
            {
                currentTab += 1;
                buttons[currentTab].Select();
                // Invoking onClick runs whatever the button is wired to, the same as a real press.
                buttons[currentTab].onClick.Invoke();
            }
        }
    }

    public void previousTab()
    {
        if(canChangeTab == true)
        {
            if(currentTab > 0)
            {
                currentTab -= 1;
                buttons[currentTab].Select();
                buttons[currentTab].onClick.Invoke();
            }
        }
    }

    public void selectTab(int button)
    {
        for(int i = 0; i < tabs.Length; i++)
        {
            if(i == button)
            {
                tabs[i].SetActive(true);
                // The open tab's button is made non-interactable, every other one interactable.
                buttons[i].interactable = false;
            }
            else
            {
                tabs[i].SetActive(false);
                buttons[i].interactable = true;
            }
        }
    }

}
