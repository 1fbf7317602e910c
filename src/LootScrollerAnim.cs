/*
 * Runs the boss loot roll. updateSlots fills each slot by a random roll and starts the Roll
 * animation, scrollValue drives the scroll rect each frame, and slotSelector grants the slot
 * nearest world x 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class LootScrollerAnim : MonoBehaviour
{
    //scale of 0 to 1, left and right of scroll rect
    public float scrollValue;
    private ScrollRect SR;
    public GameObject parent;
    public GameObject[] slots;
    void Start()
    {
        SR = gameObject.GetComponent<ScrollRect>();
    }

    // Update is called once per frame
    
    void Update()
    {
        // Copied every frame, so an animated scrollValue moves the rect.
        SR.horizontalNormalizedPosition = scrollValue;
    }

    private void slotSelector()
    {
        GameObject center = slots[0];
        foreach(GameObject g in slots)
        {
            if(Mathf.Abs(g.GetComponent<RectTransform>().position.x) < Mathf.Abs(center.GetComponent<RectTransform>().position.x))
            {
                center = g;
            }
        }
        giveReward(center);
    }
    /// <summary>
    /// Grants the loot, then has the encounter handler spawn the next enemy and save, and hides the
    /// roller.
    /// </summary>
    private void giveReward(GameObject center)
    {
        Debug.Log(center.name);
        center.GetComponent<SlotImageHolder>().loot.giveLoot();
        gameObject.GetComponent<Animator>().SetTrigger("Unroll");
        GameObject.Find("EncounterHandler").GetComponent<EncounterHandler>().actuallydie();
        parent.SetActive(false);
    }

    public void updateSlots(Loot[] loot, int[] chances)
    {
        for(int i = 0; i < slots.Length; ++i)
        {
            int rand = Random.Range(1, 1001);
            for(int j = 0; j < chances.Length; ++j)
            {
                // chances are ascending thresholds: with {500, 900, 1001}, rolls 1 to 499 give
                // loot[0], 500 to 899 give loot[1] and 900 to 1000 give loot[2]; a roll that
                // passes no threshold leaves the slot unchanged.
                if(rand < chances[j])
                {
                    slots[i].GetComponent<SlotImageHolder>().im.sprite = loot[j].image;
                    slots[i].GetComponent<SlotImageHolder>().loot = loot[j];
                    break;
                }
            }
        }
        gameObject.GetComponent<Animator>().SetTrigger("Roll");
    }
}
