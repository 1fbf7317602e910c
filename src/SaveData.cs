/*
 * Snapshot of progress built from PlayerHandler: per-world bought flags and kill counts, per-grog
 * level and discovered and found flags, per-item found flags, gold as text and the save time. Each
 * array follows the order of WorldsButton, GrogsButton or ItemSlots, so it only lines up with
 * buttons in that same order.
 */
using UnityEngine;
using System;


[Serializable]
public class SaveData
{

    // world data
    public bool[] WorldBoughts;
    public int[] enemiesKilled;
    
    //grog data
    public int[] GrogLevel;
    public bool[] GrogDiscovered;
    public bool[] GrogFound;
    
    //Items found
    public bool[] ItemsFound;

    //player data
    public string Gold;
    public string currentTime;

    /// <summary>
    /// PH's button and slot arrays must be filled, and each entry must carry WorldButtonBuy,
    /// ButtonGrog or GrogItem respectively.
    /// </summary>
    public SaveData(PlayerHandler PH)
    {
        //init saveData with vars
        WorldBoughts = new bool[PH.WorldsButton.Length];
        enemiesKilled = new int[PH.WorldsButton.Length];
        GrogLevel = new int[PH.GrogsButton.Length];
        GrogDiscovered = new bool[PH.GrogsButton.Length];
        GrogFound = new bool[PH.GrogsButton.Length];
        ItemsFound = new bool[PH.ItemSlots.Length];

        for (int  i = 0; i < PH.WorldsButton.Length; ++i )
        {
            WorldBoughts[i] = PH.WorldsButton[i].GetComponent<WorldButtonBuy>().bought;
            enemiesKilled[i] = PH.WorldsButton[i].GetComponent<WorldButtonBuy>().world.enemiesKilled;
        }
        for (int i = 0; i < PH.GrogsButton.Length; ++i)
        {
            GrogLevel[i] = PH.GrogsButton[i].GetComponent<ButtonGrog>().currentLevel;
            GrogDiscovered[i] = PH.GrogsButton[i].GetComponent<ButtonGrog>().discovered;
            GrogFound[i] = PH.GrogsButton[i].GetComponent<ButtonGrog>().found;
        }
        for(int i = 0; i < PH.ItemSlots.Length; ++i)
        {
            ItemsFound[i] = PH.ItemSlots[i].GetComponent<GrogItem>().found;
        }
        // double.ToString may use exponent notation for large gold values.
        Gold = PH.gold.ToString();
        // ToBinary packs the ticks and kind into a long, which DateTime.FromBinary can restore.
        currentTime = System.DateTime.Now.ToBinary().ToString();
    }
    /// <summary>
    /// Human-readable dump: time and gold, then one line per grog with level, discovered and found,
    /// then one line per world with bought and kill count.
    /// </summary>
    public override string ToString()
    {
        string result = "";
        result += "CurrentTime" + currentTime;
        result += "\nGold" + Gold;
        result += "\nGrogs\n";
        for (int i = 0; i < GrogLevel.Length; ++i)
        {
            result +="\n"+ GrogLevel[i].ToString() + " " + GrogDiscovered[i].ToString() + " "+ GrogFound[i].ToString();
        }
        result += "\nWorlds\n";
        for (int i = 0; i < WorldBoughts.Length; ++i)
        {
            result += "\n" + WorldBoughts[i].ToString() + " " + enemiesKilled[i].ToString();
        }
        return result;
    }
}
