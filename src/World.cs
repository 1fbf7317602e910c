using UnityEngine;

public class World : MonoBehaviour
{
    // stores encounters for each world, and weights 
    public GameObject[] encounters;
    // Used to define the rng weight of encounters
    public double[] RNGWeight;

    // kills in said world
    public int enemiesKilled;

    // if us current world
    public bool currentWorld;

    // base cost to buy
    public double worldCost;

    // Cal Variables to adjust currency and world gamestats
    public double baseHealth;
    public double worldMult;
    public double MoneyMult;

    // Special ways ta handle bosses
    public double bossMult;

    public int worldIndex;
    /// <summary>
    /// Weights act as cumulative thresholds out of 1000. With weights {500, 1001}, a roll of 1 to
    /// 499 picks the first encounter.
    /// </summary>
    public GameObject randomChooser()
    {
        // rng choose from each encounter
        int rnggy = Random.Range(1, 1001);
        for (int i = 0; i < RNGWeight.Length; i++)
        {
            // Uses a strict less-than, so the last weight must be above 1000 or the method may
            // return null.
            if(rnggy < RNGWeight[i])
            {
                return encounters[i];
            }
        }
        // if all else return null
        return null;
    }

}
