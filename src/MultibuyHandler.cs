/*
 * Sets how many upgrades one grog button buys: x1, x10, x100 or as many as current gold affords.
 * Each choice resets every button's tint, greys the chosen one, then sets multiPlier on every
 * found grog button and refreshes its cost and price text. In max mode FindMax works out a count
 * per grog, and the encounter handler reruns it after each kill.
 */
using UnityEngine;
using UnityEngine.UI;


public class MultibuyHandler : MonoBehaviour
{
    /// <summary>
    /// Values 1 to 4 mean x1, x10, x100 and max; buttons[buttonIndex - 1] is the matching UI
    /// button.
    /// </summary>
    public int buttonIndex;
    public GameObject[] buttons;
    private GameObject PH;
    public bool max;

    // Start is called before the first frame update
    void Start()
    {
        PH = GameObject.Find("PlayerHandler");
        // Starts in x1 mode, so every found grog has its multiplier and price set.
        X1ButtonHit();
    }


    public void X1ButtonHit()
    {
        buttonIndex = 1;
        MenuUpdate();
    }
    public void X10ButtonHit()
    {
        buttonIndex = 2;
        MenuUpdate();
    }
    public void X100ButtonHit()
    {
        buttonIndex = 3;
        MenuUpdate();
    }
    public void XMaxButtonHit()
    {
        buttonIndex = 4;
        MenuUpdate();
    }
    public void MenuUpdate()
    {
        buttonReset();
        buttonActions();
    }
    public void buttonReset()
    {
        // sets all buttons back to their default state
        max = false;
        StopCoroutine("FindMax");
        foreach (GameObject g in buttons)
        {
            g.GetComponent<Image>().color = Color.white;
        }
    }
    public void buttonActions()
    {
        if(buttonIndex == 1)
        {
            buttons[buttonIndex - 1].GetComponent<Image>().color = Color.gray;
            foreach (var G in PH.GetComponent<PlayerHandler>().GrogsButton)
            {
                // Grogs not yet found are skipped and keep their current multiplier.
                if(G.GetComponent<ButtonGrog>().found)
                {
                    G.GetComponent<ButtonGrog>().multiPlier = 1;
                    G.GetComponent<ButtonGrog>().UpdateCost();
                    G.GetComponent<ButtonGrog>().priceUpdate();
                }
            }
        }
        else if (buttonIndex == 2)
        {
            buttons[buttonIndex - 1].GetComponent<Image>().color = Color.gray;
            foreach (var G in PH.GetComponent<PlayerHandler>().GrogsButton)
            {
                if (G.GetComponent<ButtonGrog>().found)
                {
                    G.GetComponent<ButtonGrog>().multiPlier = 10;
                    G.GetComponent<ButtonGrog>().UpdateCost();
                    G.GetComponent<ButtonGrog>().priceUpdate();
                }
            }
        }
        else if (buttonIndex == 3)
        {
            buttons[buttonIndex - 1].GetComponent<Image>().color = Color.gray;
            foreach (var G in PH.GetComponent<PlayerHandler>().GrogsButton)
            {
                if (G.GetComponent<ButtonGrog>().found)
                {
                    G.GetComponent<ButtonGrog>().multiPlier = 100;
                    G.GetComponent<ButtonGrog>().UpdateCost();
                    G.GetComponent<ButtonGrog>().priceUpdate();
                }
            }
        }
        else if (buttonIndex == 4)
        {
            buttons[buttonIndex - 1].GetComponent<Image>().color = Color.gray;
            max = true;
            FindMax();
        }
    }
    /// <summary>
    /// Sums the cost of each next level, cost * upgradeCostMult^(level + i), until the total
    /// exceeds gold. With cost 10, mult 2, level 0 and gold 35, the totals are 10 and 30, then 70
    /// breaks, so multiPlier becomes 2 and UpdateCost gives 30.
    /// </summary>
    public void FindMax()
    {

        foreach (var G in PH.GetComponent<PlayerHandler>().GrogsButton)
        {
            Debug.Log(1);
            // runs until the end of the method is called
            bool condition = true;
            double tempSum = 0;
            int i = 0;
            while (condition)
            {
                if(G.GetComponent<ButtonGrog>().found)
                {
                    Debug.Log(2);
                    // adds the next upgrade cost to the temp sum
                    tempSum += G.GetComponent<ButtonGrog>().grog.GetComponent<Grog>().cost
                        * Mathf.Pow(G.GetComponent<ButtonGrog>().grog.GetComponent<Grog>().upgradeCostMult,
                        G.GetComponent<ButtonGrog>().currentLevel + i);

                    if (PH.GetComponent<PlayerHandler>().gold < tempSum)
                    {
                        // ends while loop
                        condition = false;
                        // When not even one level is affordable, the count falls back to 1 so the
                        // button still shows the next single upgrade.
                        if (i == 0)
                        {
                            G.GetComponent<ButtonGrog>().multiPlier = 1;
                        }
                        else
                        {
                            G.GetComponent<ButtonGrog>().multiPlier = i;
                        }
                    }
                    else
                    {
                        i++;
                    }
                }
                else
                {
                    // A grog that is not found leaves the loop at once and is not refreshed.
                    condition = false;
                }
            }
            Debug.Log(3);
            if (G.GetComponent<ButtonGrog>().found)
            {
                G.GetComponent<ButtonGrog>().UpdateCost(); 
                G.GetComponent<ButtonGrog>().priceUpdate();
                
                Debug.Log(4);
            }
        }
    }
}
