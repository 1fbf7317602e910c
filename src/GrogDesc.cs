using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a helper button's current damage, formatted like gold, with its damage kind.
/// </summary>
public class GrogDesc : MonoBehaviour
{
    // Human readible description
    // Text to fill
    public ButtonGrog thisButton;
    GameObject GoldFormatter;
    void Awake()
    {
        // Find the gold formatter
        GoldFormatter = GameObject.Find("GoldHandler");
    }

    void Update()
    {
    }


    /// <summary>
    /// Reads currentDamage, so call this after each upgrade or the text shows the old value.
    /// </summary>
    public void descFormatter()
    {
        // Empty string
        string desc = "";
        // If they do more clicking damage
        if (thisButton.grog.GetComponent<Grog>().grogType == Grog.GrogType.ClickDamage)
        {
            // Get the current clicking damage
            desc = GoldFormatter.GetComponent<GoldUpdater>().formatGold(thisButton.grog.GetComponent<Grog>().currentDamage);
            desc += " Click Damage";
        }
        else if (Grog.GrogType.Dps == thisButton.grog.GetComponent<Grog>().grogType)
        {
            // Get the current Dps damage
            desc = GoldFormatter.GetComponent<GoldUpdater>().formatGold(thisButton.grog.GetComponent<Grog>().currentDamage);
            desc += " DPS";
        }
        // When the type matches neither case, the text is set to an empty string.
        gameObject.GetComponent<Text>().text = desc;
    }
}
