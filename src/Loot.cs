using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A reward that either grants or levels a helper or marks an item slot as found.
/// </summary>
public class Loot : MonoBehaviour
{
    public Sprite image;

    // Stores the index that whit war of growguy
    public int Index;

    // Holds player handler
    GameObject PH;
    public enum LootType { Grog, GrogUpgrader, Item };
    public LootType LT = LootType.Grog;

    public int amount;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    /// <summary>
    /// Index points into GrogsButton for both helper loot types and into ItemSlots for item loot.
    /// </summary>
    public void giveLoot()
    {
        // If the loot is a grogy handel this 
        if (LT == LootType.Grog)
        {
            // Find player
            PH = GameObject.Find("PlayerHandler");
            // Set grogy to found
            PH.GetComponent<PlayerHandler>().GrogsButton[Index].GetComponent<ButtonGrog>().ParentObject.SetActive(true);
            // If the grog is new spawn new grog
            if (PH.GetComponent<PlayerHandler>().GrogsButton[Index].GetComponent<ButtonGrog>().currentLevel == 0)
            {
                // A helper at level zero is spawned and the amount is not applied.
                PH.GetComponent<PlayerHandler>().GrogsButton[Index].GetComponent<ButtonGrog>().SpawnSpecialGrog();
            }
            // Else add to grog 
            else
            {
                // Level Up grog amount times
                for (int i = 0; i < amount; i++)
                {
                    PH.GetComponent<PlayerHandler>().GrogsButton[Index].GetComponent<ButtonGrog>().grog.GetComponent<Grog>().onUpgrade();
                    // Upgrade and level move together one step at a time, so damage and level stay
                    // in step.
                    PH.GetComponent<PlayerHandler>().GrogsButton[Index].GetComponent<ButtonGrog>().currentLevel++;

                }
                // Call grog script to update Cost, Desc, and Price
                PH.GetComponent<PlayerHandler>().GrogsButton[Index].GetComponent<ButtonGrog>().UpdateCost();
                // Cost is refreshed before the price and the description are redrawn.
                PH.GetComponent<PlayerHandler>().GrogsButton[Index].GetComponent<ButtonGrog>().priceUpdate();
                PH.GetComponent<PlayerHandler>().GrogsButton[Index].GetComponent<ButtonGrog>().desc.descFormatter();
            }
            // Set multbuy to 1 (cause fuck multi buy rn)
            GameObject.Find("MultiBuy").GetComponent<MultibuyHandler>().X1ButtonHit();
        }

        // Most of this is duplicate
        if (LT == LootType.GrogUpgrader)
        {
            PH = GameObject.Find("PlayerHandler");
            // Unlike the Grog branch, this does not make the parent object visible.
            if (PH.GetComponent<PlayerHandler>().GrogsButton[Index].GetComponent<ButtonGrog>().currentLevel == 0)
            {
                PH.GetComponent<PlayerHandler>().GrogsButton[Index].GetComponent<ButtonGrog>().SpawnSpecialGrog();
            }
            else
            {
                for (int i = 0; i < amount; i++)
                {
                    PH.GetComponent<PlayerHandler>().GrogsButton[Index].GetComponent<ButtonGrog>().grog.GetComponent<Grog>().onUpgrade();
                    PH.GetComponent<PlayerHandler>().GrogsButton[Index].GetComponent<ButtonGrog>().currentLevel++;

                }
                PH.GetComponent<PlayerHandler>().GrogsButton[Index].GetComponent<ButtonGrog>().UpdateCost();
                PH.GetComponent<PlayerHandler>().GrogsButton[Index].GetComponent<ButtonGrog>().priceUpdate();
                PH.GetComponent<PlayerHandler>().GrogsButton[Index].GetComponent<ButtonGrog>().desc.descFormatter();
            }
            GameObject.Find("MultiBuy").GetComponent<MultibuyHandler>().X1ButtonHit();
        }
        if (LT == LootType.Item)
        {
            PH = GameObject.Find("PlayerHandler");
            // Finding an item that is already found does nothing.
            if (PH.GetComponent<PlayerHandler>().ItemSlots[Index].GetComponent<GrogItem>().found)
            {

            }
            else
            {
                PH.GetComponent<PlayerHandler>().ItemSlots[Index].GetComponent<GrogItem>().found = true;
                PH.GetComponent<PlayerHandler>().ItemSlots[Index].GetComponent<GrogItem>().itemUpdate();
            }
        }
    }
}
