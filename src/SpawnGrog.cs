using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpawnGrog : MonoBehaviour
{
    // List of grogs stored, for order when spawning in
    List<GameObject> grogs = new List<GameObject>();

    // Game object that the grog is spawned under == grogListView
    RectTransform rt;
    private void Awake()
    {
        // Just getting da recttransform
        rt = GetComponent<RectTransform>();
    }
    /// <summary>
    /// Spawns a helper under this rect, replays its level, and restacks the helpers by height.
    /// </summary>
    public GameObject SpawnTheGrog(GameObject grog, ButtonGrog buttony)
    {
        // create an new grog/instantiate as it be called in the code is "Instantiate" 
        GameObject newGrog = Instantiate(grog);

        // Set the new grog as a child of an object inside the scroll view "grogListView"
        newGrog.GetComponent<RectTransform>().SetParent(rt);

        // Set it scale to 1 (fits proper)
        newGrog.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        // set the grog position to a numberrange so they are randomly placed in a box
        newGrog.GetComponent<RectTransform>().localPosition = new Vector3(Random.Range(-rt.rect.width/2 + 40 , rt.rect.width/2 - 40), Random.Range(-rt.rect.height / 2, rt.rect.height / 2), 0);
        
        // Add this to the list of grogs 
        grogs.Add(newGrog);

        int i;
        // On initial spawn, reupgrade the grog to its previous level (this came at the end do to changes)
        for (i = 0; i < buttony.currentLevel; i++)
        {
            // Replays each saved level, which also adds the damage to the player's totals again.
            newGrog.GetComponent<Grog>().onUpgrade();
        }

        // Grog list code was originally used to for order placement as i added more ui that also more at the same time i changed this
        // keeping it as legacy
        grogs = grogs.OrderBy(g => g.GetComponent<RectTransform>().localPosition.y).ToList();
        i = 1;
        foreach (GameObject t in grogs)
        {
            // A lower y gets a higher sibling index, so it draws on top.
            t.GetComponent<RectTransform>().SetSiblingIndex(grogs.Count - i);
            i++;
        }
        return newGrog;

    }
}
