/*
 * Makes the grid cells square, each side a tenth of the reference rect's height, e.g. 80 for a
 * height of 800.
 */
using UnityEngine;
using UnityEngine.UI;

public class LootBoxUpdater : MonoBehaviour
{
    public RectTransform canvy;
    public GridLayoutGroup glg;
    void Start()
    {
        Reformat();
    }

    public void Reformat()
    {
        glg.cellSize = new Vector2(canvy.sizeDelta.y * 0.1f, canvy.sizeDelta.y * 0.1f);
    }
}
