using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonGrog : MonoBehaviour
{
    public GameObject grog; // stores grog id object
    public GameObject ParentObject; // stores grog button object
    public GrogDesc desc; // stores description Object
    public GameObject grogArea; // stores grog area destination object
    public bool spawnOnSave; // checks if on save

    private GameObject player;
    public int currentLevel = 0; // stores level to grog

    private GameObject GoldFormatter;

    public int multiPlier;

    public bool discovered;
    public bool found; // checks if special grog is in inventory
    public double Upcost;
    public string title;
    public Text Title;
    public string description;
    public Text d;

    public Popup p;
    public Image thumbnail;

    private void Awake()
    {
        /// <summary>
        /// To find necessary game items
        /// </summary>
        GoldFormatter = GameObject.Find("GoldHandler");
        grogArea = GameObject.Find("GrogArea");
        player = GameObject.Find("PlayerHandler");
    }
    void Start()
    {
        
        // The delay lets other objects finish Awake and Start before the first price is worked
        // out.
        StartCoroutine("UpdatePrice");
    }
    public void popupMenu()
    {
        if (discovered)
        {
            p.openWindow(thumbnail.sprite, description);
        }
    }

    IEnumerator UpdatePrice()
    {
        // grog must already be set at this point, or UpdateCost throws.
        yield return new WaitForSeconds(0.1f);
        UpdateCost();
        priceUpdate();
    }
    void Update()
    {
        //// when called, spawns the grog base on saved level
        /// <summary>
        /// Loads interactivity when the save is called on the buttons and grogs
        /// </summary>
        if (spawnOnSave)
        {   
            grog = grogArea.GetComponent<SpawnGrog>().SpawnTheGrog(grog, this);
            desc.descFormatter();
            spawnOnSave = false;
        }
        //secret Discovery active text and indicator display
        if (!discovered)
        {
            // Discovery sticks once gold reaches Upcost, even if gold drops again later.
            if (player.GetComponent<PlayerHandler>().gold >= Upcost)
            {
                discover();
            }
            else
            {
                Title.text = "???";
                d.text = "???";
                thumbnail.color = Color.black;
            }
        }
        // Yellow means affordable with the current multiplier and grey means not.
        if (player.GetComponent<PlayerHandler>().gold >= Upcost)
        {
            gameObject.GetComponent<Image>().color = Color.yellow;
        }
        else
        {
            gameObject.GetComponent<Image>().color = Color.grey;
        }
        
    }
    //Discovers the grog for shop display
    public void discover()
    {
        Title.text = title;
        d.text = description;
        thumbnail.color = Color.white;
        discovered = true;
    }
    /// <summary>
    /// Updates the grogArea with selected grogs
    /// </summary>
    public void onClick()
    {/// <summary>
     /// Where we call for the initial spawn for the grog
     /// </summary>
        if (currentLevel == 0)
        {
            // The first purchase spawns the grog and gives level 1. The other multiPlier-1 levels
            // come from onUpgrade, so Upcost and the levels bought match the bulk size.
            if (player.GetComponent<PlayerHandler>().gold >= Upcost)
            {
                currentLevel++;
                grog = grogArea.GetComponent<SpawnGrog>().SpawnTheGrog(grog, this);
                player.GetComponent<PlayerHandler>().gold -= Upcost;

                if (multiPlier != 1)
                {
                    for (int i = 0; i < multiPlier - 1; ++i)
                    {
                        grog.GetComponent<Grog>().onUpgrade();
                        currentLevel++;
                    }
                }

                UpdateCost();
                priceUpdate();
                desc.descFormatter();
            }
            else
            {
                return;
            }
        }
        else
        {
            // Later buys apply onUpgrade multiPlier times for the price of multiPlier levels.
            if (player.GetComponent<PlayerHandler>().gold >= Upcost)
            {
                player.GetComponent<PlayerHandler>().gold -= Upcost;
                // A multiPlier of 0 would take the gold and upgrade nothing.
                for (int i = 0; i < multiPlier; ++i)
                {
                    grog.GetComponent<Grog>().onUpgrade();
                    currentLevel++;
                }
                UpdateCost();
                priceUpdate();
                desc.descFormatter();
            }
            else
            {
                return;
            }
        }

    }
    /// <summary>
    /// Spawns the buffed grogs
    /// </summary>
    public void SpawnSpecialGrog()
    {
        currentLevel++;
        grog = grogArea.GetComponent<SpawnGrog>().SpawnTheGrog(grog, this);
        UpdateCost();
        priceUpdate();
        desc.descFormatter();
        found = true;
    }
    /// <summary>
    /// Sum of the next multiPlier level costs. With cost 10, mult 1.1, level 2 and x2, that is
    /// 10*1.21 + 10*1.331 = 25.41.
    /// </summary>
    public void UpdateCost()
    {
        Upcost = 0;

        for (int i = 0; i < multiPlier; ++i)
        {
            Upcost += grog.GetComponent<Grog>().cost
                    * Mathf.Pow(grog.GetComponent<Grog>().upgradeCostMult,
                    currentLevel+i);

        }
    }

    public void priceUpdate()
    {
        /// <summary>
        /// Updates the price of grog based on stored level
        /// (also rounds them nicely)
        /// </summary>
        Text priceText = GetComponentInChildren<Text>(true);
        // The bonus shown is Damage * multiPlier. Other grog types leave the price text unchanged.
        if (grog.GetComponent<Grog>().grogType == Grog.GrogType.ClickDamage)
        {
            priceText.text = GoldFormatter.GetComponent<GoldUpdater>().formatGold(Upcost) + "\n+" +
                GoldFormatter.GetComponent<GoldUpdater>().formatGold(grog.GetComponent<Grog>().Damage *multiPlier) + " Click";
        }
        else if (grog.GetComponent<Grog>().grogType == Grog.GrogType.Dps)
        {
            priceText.text = GoldFormatter.GetComponent<GoldUpdater>().formatGold(Upcost) + "\n+" +
               GoldFormatter.GetComponent<GoldUpdater>().formatGold(grog.GetComponent<Grog>().Damage * multiPlier) + " DPS";
        }
    }


}
