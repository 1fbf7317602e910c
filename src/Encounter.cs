/*
 * Marks an encounter screen as boss or not and carries its loot table, with two callbacks that
 * hand the encounter handler back its ability to damage and kill.
 */
using UnityEngine;

public class Encounter : MonoBehaviour
{
    public bool CurrentStage;
    public bool Boss;
    public int[] lootChances;
    public Loot[] loots;
    /// <summary>
    /// Ends a world change only while one is in progress; outside a transition it changes nothing.
    /// </summary>
    public void HalfWay()
    {
        if(GameObject.Find("EncounterHandler").GetComponent<EncounterHandler>().InTransition == true)
        {
            GameObject.Find("EncounterHandler").GetComponent<EncounterHandler>().InTransition = false;
            GameObject.Find("EncounterHandler").GetComponent<EncounterHandler>().canDie = true;

            GameObject.Find("EncounterHandler").GetComponent<EncounterHandler>().WorldSwapHit = false;
        }
    }
    public void OnDelete()
    {
        // canDie is restored only outside a transition, so a screen leaving mid-transition keeps
        // damage off.
        if (GameObject.Find("EncounterHandler").GetComponent<EncounterHandler>().InTransition == false)
        {
            GameObject.Find("EncounterHandler").GetComponent<EncounterHandler>().canDie = true;
        }
        Destroy(gameObject);
    }
}
