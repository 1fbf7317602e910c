/*
 * Switches the menu between four panels: each ...ButtonHit sets buttonIndex from 1 to 4 and calls
 * MenuUpdate, which first turns every button white and hides all panels, then greys the chosen
 * button and shows its panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class MenuButtonManager : MonoBehaviour
{
    public int buttonIndex;
    /// <summary>
    /// buttons needs at least four entries in the order Shop, World, Item, Settings, because
    /// buttonActions picks the entry at buttonIndex minus one.
    /// </summary>
    public GameObject[] buttons;
    public GameObject ShopObjects;
    public GameObject WorldObjects;
    public GameObject ItemObjects;
    public GameObject SettingsObjects;

    private void Start()
    {
    }

    private void Update()
    {
    }
    public void ShopButtonHit()
    {
        buttonIndex = 1;
        MenuUpdate();
    }
    public void WorldButtonHit()
    {
        buttonIndex = 2;
        MenuUpdate();
    }
    public void ItemButtonHit()
    {
        buttonIndex = 3;
        MenuUpdate();
    }
    public void SettingsButtonHit()
    {
        buttonIndex = 4;
        MenuUpdate();
    }

    public void MenuUpdate()
    {
        // Resetting first leaves only one panel active and only one button grey after each hit.
        buttonReset();
        buttonActions();

    }

    public void buttonReset() 
    {
        foreach (GameObject t in buttons)
        {
            t.GetComponent<Image>().color = Color.white;
            
        }

        ShopObjects.SetActive(false);
        WorldObjects.SetActive(false);
        ItemObjects.SetActive(false);
        SettingsObjects.SetActive(false);
    }
    public void buttonActions()
    {
        // Any other buttonIndex, such as 0, leaves every panel hidden.
        if (buttonIndex == 1)
        {
            buttons[buttonIndex - 1].GetComponent<Image>().color = Color.gray;
            ShopObjects.SetActive(true);

        }
        else if (buttonIndex == 2)
        {
            buttons[buttonIndex - 1].GetComponent<Image>().color = Color.gray;
            WorldObjects.SetActive(true);

        }
        else if (buttonIndex == 3)
        {
            buttons[buttonIndex - 1].GetComponent<Image>().color = Color.gray;
            ItemObjects.SetActive(true);

        }
        else if (buttonIndex == 4)
        {
            buttons[buttonIndex - 1].GetComponent<Image>().color = Color.gray;
            SettingsObjects.SetActive(true);

        }

    }
}
