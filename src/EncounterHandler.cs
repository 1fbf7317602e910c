/*
 * Drives combat and screen flow. It holds the current enemy's health and reward, applies tap
 * damage with crits and passive DPS each frame, and on death pays gold, counts the kill and either
 * opens the boss loot roller or spawns the next encounter and saves. canDie is the shared gate
 * that Popup and Encounter set, and both passive damage and death wait on it. A world change
 * queues transition screens, steps through them one per HalfWayHandler call and switches
 * currentWorld at the last screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class EncounterHandler : MonoBehaviour
{
    public World currentWorld;
    public World nextWorld;
    /// transition stores what screen index to switch to when swapping worlds
    public GameObject[] transitions;
    public GameObject currentEncounter = null;
    public GameObject nextEncounter = null;
    /// <summary>
    /// Screens for a world change in play order: transition screens first, the destination
    /// encounter last.
    /// </summary>
    public GameObject[] currentScreens;
    /// <summary>
    /// Gate for passive damage and death; cleared while a popup is open, during a world swap and
    /// between a death and the next encounter.
    /// </summary>
    public bool canDie = true;
    /// <summary>
    /// A requested world swap waits here until canDie is true.
    /// </summary>
    private bool WantToSwapWorlds = false;
    public Camera cam;
    public GameObject encArea;
    private RectTransform clickArea;
    private PlayerHandler player;
    public GameObject LootRoller;
    public double Health;
    public double MaxHealth;
    /// <summary>
    /// Gold reward, set equal to the enemy's starting health.
    /// </summary>
    public double Gold;
    /// <summary>
    /// Set when a world change starts; Encounter.HalfWay clears it and restores canDie.
    /// </summary>
    public bool InTransition;
    public bool WorldSwapHit;
    private bool onStart;
    private MultibuyHandler MB;

    void Awake()
    {
        player = GameObject.Find("PlayerHandler").GetComponent<PlayerHandler>();
        MB = GameObject.Find("MultiBuy").GetComponent<MultibuyHandler>();
        currentWorld.currentWorld = true;
        // Spawns the first encounter without moving anything out.
        moveEncounters(true);
        onStart = true;
    }
    /// <summary>
    /// Index of the queued screen currently moving in during a world change.
    /// </summary>
    private int repetitions = 0;
    // Update is called once per frame
    void Update()
    {
        // Health is recomputed once on the first frame from the world's values at that time.
        if (onStart)
        {
            if (!currentEncounter.GetComponent<Encounter>().Boss)
            {
                // Health grows with the square root of kills: base 10, worldMult 5 and 16 kills
                // give 10 + 5 * 4 = 30.
                MaxHealth = currentWorld.baseHealth + currentWorld.worldMult
                    * Mathf.Sqrt(currentWorld.enemiesKilled);
                Health = MaxHealth;
            }
            else
            {
                // bossMult scales only the kill term, not baseHealth: base 10, worldMult 5, 16
                // kills and bossMult 3 give 10 + 5 * 4 * 3 = 70.
                MaxHealth = currentWorld.baseHealth + currentWorld.worldMult
                    * Mathf.Sqrt(currentWorld.enemiesKilled) * currentWorld.bossMult;
                Health = MaxHealth;
            }
            // The reward equals the enemy's starting health.
            Gold = Health;
            canDie = true;
            onStart = false;
        }

        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; ++i)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    // Each touch that begins inside ClickArea is one hit; taps still lower Health
                    // while canDie is false, but death waits until canDie returns.
                    if (RectTransformUtility.RectangleContainsScreenPoint(GameObject.Find("ClickArea").GetComponent<RectTransform>(), Input.GetTouch(i).position, cam))
                    {
                        // The roll is 1 to 1000 and crits when below CritChance, so CritChance 50
                        // crits on rolls 1 to 49, a 4.9% chance.
                        int crit = Random.Range(1, 1001);
                        if (crit < player.CritChance)
                        {
                            Health = Health - (player.ClickDamage * player.CritDamage);
                        }
                        else
                        {
                            Health = Health - (player.ClickDamage);
                        }
                    }
                }
            }
        }
        if (WantToSwapWorlds)
        {
            if (canDie)
            {
                // canDie is cleared before the swap, so no damage or death runs until a transition
                // callback restores it.
                WantToSwapWorlds = false;
                canDie = false;
                WorldButtonHit();
            }
        }
        if (canDie)
        {
            Health -= Time.deltaTime * player.DPS;
        }
        // canDie is cleared first so die runs only once per enemy.
        if (Health <= 0 && canDie)
        {
            canDie = false;
            die();
        }
    }
    /// <summary>
    /// This is where the encounters move between segments
    /// 
    /// bool start signfies if is the first time this italked
    /// 
    /// </summary>
    public void moveEncounters(bool start)
    {
        // get the random next encounter
        nextEncounter = currentWorld.randomChooser();
        // randomChooser may return null; the call repeats until it yields an encounter prefab.
        if (nextEncounter == null)
        {
            moveEncounters(start);
        }
        else
        {
            // spawn the encounter
            GameObject nextScreen = Instantiate(nextEncounter);
            // set its parent
            nextScreen.GetComponent<RectTransform>().SetParent(encArea.GetComponent<RectTransform>());
            // resize
            nextScreen.GetComponent<RectTransform>().offsetMax = new Vector2(nextScreen.GetComponent<RectTransform>().offsetMax.x, 0);
            // Zeroing both offsets on each axis makes the rect fill its anchors inside encArea.
            nextScreen.GetComponent<RectTransform>().offsetMin = new Vector2(nextScreen.GetComponent<RectTransform>().offsetMin.x, 0);
            nextScreen.GetComponent<RectTransform>().offsetMax = new Vector2(0, nextScreen.GetComponent<RectTransform>().offsetMax.y);
            nextScreen.GetComponent<RectTransform>().offsetMin = new Vector2(0, nextScreen.GetComponent<RectTransform>().offsetMin.y);

            // makes sure it isn't flipped in any way
            nextScreen.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            // .. or in any weird position
            nextScreen.GetComponent<RectTransform>().localPosition = new Vector3(nextScreen.GetComponent<RectTransform>().localPosition.x,
                nextScreen.GetComponent<RectTransform>().localPosition.y, 0);
            // From here nextEncounter holds the spawned instance, not the prefab.
            nextEncounter = nextScreen;
            // Animation speed follows the player's speed stat.
            nextEncounter.GetComponent<Animator>().speed = player.speed;
            nextEncounter.GetComponent<Animator>().SetTrigger("MoveIn");
            // On the first spawn there is no current encounter to move out.
            if (!start)
            {
                currentEncounter.GetComponent<Animator>().speed = player.speed;
                currentEncounter.GetComponent<Animator>().SetTrigger("MoveOut");
            }
            currentEncounter = nextEncounter;
            if(!currentEncounter.GetComponent<Encounter>().Boss)
            {
                MaxHealth = currentWorld.baseHealth + currentWorld.worldMult
                    * Mathf.Sqrt(currentWorld.enemiesKilled);
                Health = MaxHealth;
            }
            else
            {
                MaxHealth = currentWorld.baseHealth + currentWorld.worldMult
                    * Mathf.Sqrt(currentWorld.enemiesKilled) * currentWorld.bossMult;
                Health = MaxHealth;
            }
            Gold = Health;
        }
    }
    /// <summary>
    /// Only requests the swap; Update starts it once canDie is true.
    /// </summary>
    public void WorldSwap()
    {
        WantToSwapWorlds = true;
        WorldSwapHit = true;
    }
    public void WorldButtonHit()
    {
        InTransition = true;
        repetitions = 0;
        if (currentWorld.worldIndex < nextWorld.worldIndex)
        {
            // One slot per world crossed plus one for the destination: going from world 1 to 3
            // queues transitions[1], transitions[2], then an encounter from world 3.
            currentScreens = new GameObject[(nextWorld.worldIndex - currentWorld.worldIndex) + 1];
            for (int i = 0; i < currentScreens.Length; ++i)
            {
                currentScreens[i] = null;
            }
            for (int i = 0; i < nextWorld.worldIndex - currentWorld.worldIndex; ++i)
            {
                currentScreens[i] = SpawnObject(transitions[currentWorld.worldIndex + i]);
            }
            nextEncounter = nextWorld.randomChooser();
            currentScreens[currentScreens.Length - 1] = SpawnObject(nextEncounter);
        }
        else
        {
            currentScreens = new GameObject[(currentWorld.worldIndex - nextWorld.worldIndex) + 1];
            for (int i = 0; i < currentScreens.Length; ++i)
            {
                currentScreens[i] = null;
            }
            for (int i = 0; i < currentWorld.worldIndex - nextWorld.worldIndex; ++i)
            {
                // Going back plays the same transition screens in reverse order, mirrored on x:
                // from world 3 to 1 it uses transitions[2], then transitions[1].
                currentScreens[i] = SpawnObject(transitions[currentWorld.worldIndex - 1 - i]);
                currentScreens[i].GetComponent<RectTransform>().localScale = new Vector3(-1, 1, 1);
            }
            nextEncounter = nextWorld.randomChooser();
            currentScreens[currentScreens.Length - 1] = SpawnObject(nextEncounter);
        }
        // Starts the first step: the old encounter leaves while currentScreens[0] enters, and
        // HalfWayHandler advances the rest.
        currentEncounter.GetComponent<Animator>().speed = player.speed;
        currentEncounter.GetComponent<Animator>().SetTrigger("MoveOut");
        currentScreens[0].GetComponent<Animator>().speed = player.speed;
        currentScreens[0].GetComponent<Animator>().SetTrigger("MoveIn");
    }
    /// <summary>
    /// Each call moves the next queued screen in and the previous one out; on the last slot that
    /// screen becomes currentEncounter, nextWorld becomes currentWorld, and health and reward are
    /// recomputed for the new world.
    /// </summary>
    public void HalfWayHandler()
    {
        repetitions++;
        currentScreens[repetitions].GetComponent<Animator>().speed = player.speed;
        currentScreens[repetitions - 1].GetComponent<Animator>().speed = player.speed;

        currentScreens[repetitions].GetComponent<Animator>().SetTrigger("MoveIn");
        currentScreens[repetitions - 1].GetComponent<Animator>().SetTrigger("MoveOut");
        // This compares object references, so it is true once repetitions reaches the last index.
        if (currentScreens[repetitions] == currentScreens[currentScreens.Length - 1])
        {
            currentEncounter = currentScreens[repetitions];

            currentWorld = nextWorld;
            nextWorld = null;
            if (!currentEncounter.GetComponent<Encounter>().Boss)
            {
                MaxHealth = currentWorld.baseHealth + currentWorld.worldMult
                    * Mathf.Sqrt(currentWorld.enemiesKilled);
                Health = MaxHealth;
            }
            else
            {
                MaxHealth = currentWorld.baseHealth + currentWorld.worldMult
                    * Mathf.Sqrt(currentWorld.enemiesKilled) * currentWorld.bossMult;
                Health = MaxHealth;
            }
            Gold = Health;
        }
    }
    /// <summary>
    /// Places an instance under encArea the same way moveEncounters does; scale and z are reset
    /// because SetParent keeps the world transform.
    /// </summary>
    public GameObject SpawnObject(GameObject obj)
    {
        GameObject spawned = Instantiate(obj);
        spawned.GetComponent<RectTransform>().SetParent(encArea.GetComponent<RectTransform>());
        spawned.GetComponent<RectTransform>().offsetMax = new Vector2(spawned.GetComponent<RectTransform>().offsetMax.x, 0);
        spawned.GetComponent<RectTransform>().offsetMin = new Vector2(spawned.GetComponent<RectTransform>().offsetMin.x, 0);
        spawned.GetComponent<RectTransform>().offsetMax = new Vector2(0, spawned.GetComponent<RectTransform>().offsetMax.y);
        spawned.GetComponent<RectTransform>().offsetMin = new Vector2(0, spawned.GetComponent<RectTransform>().offsetMin.y);

        spawned.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        spawned.GetComponent<RectTransform>().localPosition = new Vector3(spawned.GetComponent<RectTransform>().localPosition.x,
            spawned.GetComponent<RectTransform>().localPosition.y, 0);
        return spawned;
    }
    /// <summary>
    /// Pays Gold times the world's MoneyMult and counts the kill, which raises the next enemy's
    /// health. Bosses open the loot roller, which calls actuallydie after the reward; other enemies
    /// move on at once.
    /// </summary>
    public void die()
    {
        player.gold += Gold * currentWorld.MoneyMult;
        currentWorld.enemiesKilled++;
        if(currentEncounter.GetComponent<Encounter>().Boss)
        {
            LootRoller.SetActive(true);
            LootRoller.GetComponentInChildren<LootScrollerAnim>().updateSlots(currentEncounter.GetComponent<Encounter>().loots,
                currentEncounter.GetComponent<Encounter>().lootChances);
        }
        else
        {
            actuallydie();
        }
    }
    /// <summary>
    /// Spawns the next encounter and saves; in max-buy mode it also recomputes purchase counts for
    /// the new gold total.
    /// </summary>
    public void actuallydie()
    {
        moveEncounters(false);
        player.SaveGame();
        if (MB.max)
        {
            MB.FindMax();
        }
    }
}
