using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds gold, damage and unlock state, and drives saving and offline earnings.
/// </summary>
public class PlayerHandler : MonoBehaviour
{
    // Click Damage
    public double ClickDamage;
    // Dps
    public double DPS;
    // Gold
    public double gold;
    // pastgold used for save if the player spent gold
    double pastGold;

    // offline reducer, how much easier off line calculations are
    public double offlineReducer;
    // Se max time for offline
    public int offlineTime;

    // array of objects to store world, grogs, and items 
    public GameObject[] WorldsButton;
    public GameObject[] GrogsButton;
    public GameObject[] ItemSlots;
    // Speed for testing
    public float speed;
    
    // Crit on dps chance
    public float CritChance;
    // dmg per crit
    public float CritDamage;

    // offline menu object
    public GameObject offlineMenu;

    // empty uses
    SceneManager SM;

    // grab the multi buy handler to refresh when new purchases are made
    MultibuyHandler MB;


    // Start is called before the first frame update
    void Start()
    {
        // Load for saved data
        LoadPlayer();
        // Save it right away
        SaveGame();
        // Grab multibuy
        MB = GameObject.Find("MultiBuy").GetComponent<MultibuyHandler>();
        // prestart gold
        pastGold = gold;

    }

    // Update is called once per frame
    void Update()
    {
        // If the player spent money, save the game
        if (pastGold > gold)
        {
            // Saves only when gold drops, so saves happen on spending and not on earning.
            SaveGame();
            // If we are on max, refesh
            if (MB.max)
            {
                // The max-buy count depends on gold, so it is recomputed after spending.
                MB.FindMax();
            }
        }
        // update pastgold every frame, so the next drop is measured from the gold now
        pastGold = gold;
    }


    public void SaveGame()
    {
        // Calls the static save game
        SaveSystem.SaveGame(this);
    }

    public void LoadPlayer()
    {
        // null data? then no save was found
        SaveData data = SaveSystem.LoadSave();

        // No save or an empty file gives a fresh start with world 0 owned and 1 gold.
        if(data == null)
        {
            // start our buy all world, set kills to 1 cause thats just yknow how we do
            for (int i = 0; i < WorldsButton.Length; i++)
            {
                WorldsButton[i].GetComponent<WorldButtonBuy>().bought = false;
                // Kills start at 1 for every world.
                WorldsButton[i].GetComponent<WorldButtonBuy>().world.enemiesKilled = 1;
            }
            // 1st world starter
            WorldsButton[0].GetComponent<WorldButtonBuy>().bought = true;
            for (int i = 0; i < GrogsButton.Length; i++)
            {
                GrogsButton[i].GetComponent<ButtonGrog>().currentLevel = 0;
                GrogsButton[i].GetComponent<ButtonGrog>().spawnOnSave = false;
                if (!GrogsButton[i].GetComponent<ButtonGrog>().found)
                {
                    GrogsButton[i].GetComponent<ButtonGrog>().ParentObject.SetActive(false);
                }
            }
            for (int i = 0; i < ItemSlots.Length; i++)
            {
                ItemSlots[i].GetComponent<GrogItem>().found = false;
            }
            gold = 1;
        }
        else
        {
            // these will be started empty untill otherwise setup
            // WORLD BUTTONS-----------------------------
            if (data.WorldBoughts != null)
            {
                // setup world
                for (int i = 0; i < data.WorldBoughts.Length; i++)
                {
                    // Assumes enemiesKilled is at least as long as WorldBoughts.
                    WorldsButton[i].GetComponent<WorldButtonBuy>().bought = data.WorldBoughts[i];
                    WorldsButton[i].GetComponent<WorldButtonBuy>().world.enemiesKilled = data.enemiesKilled[i];
                }
                // note data may now just be empty, 
                if (data.WorldBoughts.Length < WorldsButton.Length)
                {
                    // Worlds added after the save was written get the fresh defaults.
                    for (int i = 0; i < WorldsButton.Length - data.WorldBoughts.Length; i++)
                    {
                        WorldsButton[i + data.WorldBoughts.Length].GetComponent<WorldButtonBuy>().bought = false;
                        WorldsButton[i + data.WorldBoughts.Length].GetComponent<WorldButtonBuy>().world.enemiesKilled = 1;
                    }
                }
            }
            else
            {
                // nope no other world were bough
                for (int i = 0; i < WorldsButton.Length; i++)
                {
                    WorldsButton[i].GetComponent<WorldButtonBuy>().bought = false;
                    WorldsButton[i].GetComponent<WorldButtonBuy>().world.enemiesKilled = 1;
                }
            }

            if (data.GrogFound != null)
            {
                // Grab the grog boolean statuses
                for (int i = 0; i < data.GrogFound.Length; i++)
                {
                    if (data.GrogFound[i])
                    {
                        GrogsButton[i].GetComponent<ButtonGrog>().found = true;
                        GrogsButton[i].GetComponent<ButtonGrog>().ParentObject.SetActive(true);
                    }
                    else
                    {
                        GrogsButton[i].GetComponent<ButtonGrog>().found = false;
                        GrogsButton[i].GetComponent<ButtonGrog>().ParentObject.SetActive(false);
                    }

                }
                // if there in no, all grogs then grogy the rest
                if (data.GrogFound.Length < GrogsButton.Length)
                {
                    // Helpers beyond the saved list keep the found state set in the scene.
                    for (int i = 0; i < GrogsButton.Length - data.GrogFound.Length; i++)
                    {
                        // if grog found store the data
                        if(GrogsButton[i + data.GrogFound.Length].GetComponent<ButtonGrog>().found)
                        {
                            GrogsButton[i + data.GrogFound.Length].GetComponent<ButtonGrog>().found = true;
                            GrogsButton[i + data.GrogFound.Length].GetComponent<ButtonGrog>().ParentObject.SetActive(true);
                        }
                        else
                        {
                            GrogsButton[i + data.GrogFound.Length].GetComponent<ButtonGrog>().found = false;
                            GrogsButton[i + data.GrogFound.Length].GetComponent<ButtonGrog>().ParentObject.SetActive(false);

                        }
                        
                    }
                }
            }
            // there well be no grogs found
            else
            {
                for (int i = 0; i < GrogsButton.Length; i++)
                {
                    if (GrogsButton[i].GetComponent<ButtonGrog>().found)
                    {
                        GrogsButton[i].GetComponent<ButtonGrog>().ParentObject.SetActive(true);
                    }
                    else
                    {
                        GrogsButton[i].GetComponent<ButtonGrog>().ParentObject.SetActive(false);

                    }

                }

            }

            // Grog may be found but not leveled, but if leveled the grog must be found
            if (data.GrogDiscovered != null)
            {
                // Checks GrogDiscovered for null but loops over GrogLevel's length, so the two
                // arrays must match in length.
                for (int i = 0; i < data.GrogLevel.Length; i++)
                {
                    // store Grog Discovered (Updated UI)
                    GrogsButton[i].GetComponent<ButtonGrog>().discovered = data.GrogDiscovered[i];
                    if (data.GrogDiscovered[i])
                    {
                        GrogsButton[i].GetComponent<ButtonGrog>().discover();
                    }
                    // Store grog level and if grog is founds
                    GrogsButton[i].GetComponent<ButtonGrog>().currentLevel = data.GrogLevel[i];
                    if (data.GrogLevel[i] != 0)
                    {
                        // A nonzero level marks the helper to be spawned again from the save.
                        GrogsButton[i].GetComponent<ButtonGrog>().spawnOnSave = true;
                    }
                    else
                    {
                        GrogsButton[i].GetComponent<ButtonGrog>().spawnOnSave = false;
                    }
                        
                }
                // if we got more grogs put them here
                if (data.GrogLevel.Length < GrogsButton.Length)
                {
                    for (int i = 0; i < GrogsButton.Length - data.GrogLevel.Length; i++)
                    {
                        GrogsButton[i + data.GrogLevel.Length].GetComponent<ButtonGrog>().currentLevel = 0;
                        GrogsButton[i + data.GrogLevel.Length].GetComponent<ButtonGrog>().spawnOnSave = false;

                    }
                }
            }
            else
            {
                for (int i = 0; i < GrogsButton.Length; i++)
                {
                    GrogsButton[i].GetComponent<ButtonGrog>().currentLevel = 0;
                    GrogsButton[i].GetComponent<ButtonGrog>().spawnOnSave = false;
                    
                }
            }
            // Item slots same as grog not displayed at load
            if (data.ItemsFound != null)
            {
                for (int i = 0; i < data.ItemsFound.Length; i++)
                {
                    ItemSlots[i].GetComponent<GrogItem>().found = data.ItemsFound[i];
                    if (data.ItemsFound[i])
                    {
                        ItemSlots[i].GetComponent<GrogItem>().itemUpdate();
                    }
                }
                // repeated same as grog again
                if (data.ItemsFound.Length < ItemSlots.Length)
                {
                    for (int i = 0; i < ItemSlots.Length - data.ItemsFound.Length; i++)
                    {
                        ItemSlots[i + data.ItemsFound.Length].GetComponent<GrogItem>().found = false;

                    }
                }
            }
            else
            {
                for (int i = 0; i < ItemSlots.Length; i++)
                {
                    ItemSlots[i].GetComponent<GrogItem>().found = false;
                }
            }



            // Gold is stored as a string and parsed back into a double.
            gold = double.Parse(data.Gold);
           
            // Grab the difference between the time logged in and left
            TimeSpan dt = DateTime.Now.Subtract(DateTime.FromBinary(Convert.ToInt64(data.currentTime)));
            StartCoroutine(CalculateSum(dt));

        }
        

    }
    IEnumerator CalculateSum(TimeSpan t)
    {
        // The one-second wait lets other Start methods run so DPS holds its loaded value first.
        yield return new WaitForSeconds(1f);
        double offlineGold = 0;
        // Calculate offline total 
        if (t.TotalSeconds > offlineTime)
        {
            // Offline time is capped at offlineTime seconds. Example: DPS 10, a cap of 3600 and a
            // reducer of 4 give 9000 gold.
            offlineGold += DPS * offlineTime / offlineReducer;
        }
        else
        {
            offlineGold += DPS * t.TotalSeconds / offlineReducer;
        }

        offlineMenu.GetComponent<OfflineCalculate>().gold = offlineGold;
        offlineMenu.SetActive(true);
    }

    public void DeleteData()
    {
        // Grab playa save
        string savePath = Application.persistentDataPath + "/game.grog";
        // Delet file
        System.IO.File.Delete(savePath);
        // Restart game
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

    }

}
