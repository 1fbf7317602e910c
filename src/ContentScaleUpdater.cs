/*
 * Sizes the cells of a grid layout from the size of a reference rect, once at start and again
 * whenever Reformat is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentScaleUpdater : MonoBehaviour
{

    public RectTransform canvy;
    public GridLayoutGroup glg;
    public int x;
    public int y;
    public bool multX;
    public bool multY;
    public bool item;
    // Start is called before the first frame update
    void Start()
    {
        Reformat();   
    }

    public void Reformat()
    {
        // multX and multY pick, per axis, whether the rect size is divided by x or y or reduced by
        // them in pixels; width 1000 with x 4 gives 250 when multX is true and 996 when it is
        // false.
        if(multX)
        {
            if(multY)
            {
                glg.cellSize = new Vector2(canvy.sizeDelta.x / x, canvy.sizeDelta.y / y);
            }
            else
            {
                glg.cellSize = new Vector2(canvy.sizeDelta.x / x, canvy.sizeDelta.y - y);
            }
        }
        else if(multY)
        {
            glg.cellSize = new Vector2(canvy.sizeDelta.x - x, canvy.sizeDelta.y / y);
        }
        else
        {
            glg.cellSize = new Vector2(canvy.sizeDelta.x - x, canvy.sizeDelta.y - y);
        }

        if(item)
        {
            // item mode also sets side padding and horizontal spacing to a twenty-fifth of the
            // rect width, 40 for a width of 1000.
            glg.padding = new RectOffset((int)(canvy.sizeDelta.x / 25), (int)(canvy.sizeDelta.x / 25), 5, 0);
            glg.spacing = new Vector2(canvy.sizeDelta.x / 25, 20);
        }
    }
}
