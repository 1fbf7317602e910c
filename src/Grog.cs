/*
 * Keeps a unit's per-level Damage and adds it to the player's ClickDamage or DPS on each
 * onUpgrade, so the player's total rises by Damage per level.
 */
using UnityEngine;

public class Grog : MonoBehaviour
{
    // Bool to indicate active
    public bool Enabled = false;
    public enum GrogType { ClickDamage, Dps};
    public GrogType grogType = GrogType.ClickDamage;

    // Precomputing damage
    public double Damage;
    public double currentDamage = 0;

    // pricing
    public double cost;
    public double upgradeCostMult;



    // Called to Upgrode on purchase
    public void onUpgrade()
    {
        if (!enabled)
        {
            currentDamage = 0;
            enabled = true;
        }
        // currentDamage grows linearly: with Damage 5, three calls give 15.
        currentDamage += Damage;
        if (grogType == GrogType.ClickDamage)
        {
            GameObject.Find("PlayerHandler").GetComponent<PlayerHandler>().ClickDamage += Damage;
        }
        else if (grogType == GrogType.Dps)
        {
            GameObject.Find("PlayerHandler").GetComponent<PlayerHandler>().DPS += Damage;
        }
    }
}
