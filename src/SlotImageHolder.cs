using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Links a slot's image to the loot it shows.
/// </summary>
public class SlotImageHolder : MonoBehaviour
{
    // Image of image placeholder
    public Image im;
    // Loot object loot update
    public Loot loot; 
}
