/*
 * An item slot: its icon stays black until found, its popup opens only once found, and itemUpdate
 * adds amount to one PlayerHandler stat chosen by type.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrogItem : MonoBehaviour
{
    public bool found;
    public Image icon;
    public ItemType type;
    public string desc;
    public Popup p;

    private GameObject PH;
    public float amount;
    public enum ItemType
    {
        AdMultiplier,
        offlineGoldMult,
        MoveSpeed,
        CritChance,
        CritDamage
    }
    void Start()
    {
        
    }

    void Update()
    {
        if (!found)
        {
            icon.color = Color.black;
        }
        else if (found)
        {
            icon.color = Color.white;
        }
    }
    
    public void itemUpdate()
    {
        PH = GameObject.Find("PlayerHandler");
        // Only MoveSpeed, CritChance and CritDamage change a stat here; AdMultiplier and
        // offlineGoldMult fall through with no effect. Each call adds amount again, so repeated
        // calls stack.
        if (ItemType.MoveSpeed == type)
        {
            PH.GetComponent<PlayerHandler>().speed += amount;
        }
        else if (ItemType.CritChance == type)
        {
            PH.GetComponent<PlayerHandler>().CritChance += amount;
        }
        else if (ItemType.CritDamage == type)
        {
            PH.GetComponent<PlayerHandler>().CritDamage += amount;
        }
    }
    public void popupMenu()
    {
        if (found)
        {
            p.openWindow(icon.sprite, desc);
        }
    }
}
