using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One world's buy, swap or selected button.
/// </summary>
public class WorldButtonBuy : MonoBehaviour
{
    public World world;

    // stores encounter handler
    GameObject EH;
    
    // Stores players
    GameObject player;

    // Bool for if we own world
    public bool bought = false;

    // Gold formater used to format world cost
    GameObject GoldFormatter;

    // Icon of the button placeholder
    public GameObject TheImage;

    Text texty;
    
    // Start is called before the first frame update
    void Start()
    {
        // create refrences to scripts/componets for later
        EH = GameObject.Find("EncounterHandler");
        player = GameObject.Find("PlayerHandler");
        GoldFormatter = GameObject.Find("GoldHandler");
        texty = gameObject.GetComponentInChildren<Text>();
        // start by setting tyeti
        texty.text = GoldFormatter.GetComponent<GoldUpdater>().formatGold(world.worldCost);
    }

    // Update is called once per frame
    void Update()
    {
        // if worlds are not acctively swapping
        if (!EH.GetComponent<EncounterHandler>().WorldSwapHit)
        {
            // make the buttons interactible
            gameObject.GetComponent<Button>().interactable = true;
            // if not bought
            if (!bought)
            {
                // if we have moley then color
                if(player.GetComponent<PlayerHandler>().gold >= world.worldCost)
                {
                    gameObject.GetComponent<Image>().color = Color.yellow;
                }
                else
                {
                    gameObject.GetComponent<Image>().color = Color.grey;

                }
            }
            // if its bought
            else
            {
                texty.alignment = TextAnchor.MiddleCenter;

                // if not the current world
                if (!world.currentWorld)
                {
                    gameObject.GetComponent<Button>().interactable = true;
                    gameObject.GetComponent<Image>().color = Color.yellow;
                    // set new text for swapping
                    texty.text = "Swap";
                }
                else
                {
                    // to select worlds
                    gameObject.GetComponent<Button>().interactable = false;
                    gameObject.GetComponent<Image>().color = Color.grey;
                    texty.text = "Selected";
                }
            }
        }
        // if we are swapping
        else
        {
            // disable interactible
            gameObject.GetComponent<Button>().interactable = false;
        }
    }

    public void OnClick()

    {
        // if the world isnt bought, buy the sucka if you have the mula
        if (!bought)
        {
            if (player.GetComponent<PlayerHandler>().gold >= world.worldCost)
            {
                bought = true;
                TheImage.SetActive(false);
                // Reduces gold, which makes PlayerHandler save on its next Update.
                player.GetComponent<PlayerHandler>().gold -= world.worldCost;
            }
        }
        // can it still be selected?
        else if(world.currentWorld)
        {
            gameObject.GetComponent<Button>().interactable = false;
        }
        // start swappdd just like in encounter handler
        else
        {
            // The current-world flags are updated before WorldSwap runs.
            EH.GetComponent<EncounterHandler>().currentWorld.currentWorld = false;
            EH.GetComponent<EncounterHandler>().nextWorld = world;
            world.currentWorld = true;
            // call swap here
            EH.GetComponent<EncounterHandler>().WorldSwap();
        }
    }
}
