/*
 * Shared detail popup: opening it shows a sprite and text and clears the encounter handler's
 * canDie, pausing passive damage and deaths.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour
{
    public Image MainImage;
    public Text MainText;
    void Start()
    {
        
    }

    void Update()
    {
        
    }
    public void closeWindow()
    {
        // canDie is set true on close whatever it was before opening.
        GameObject.Find("EncounterHandler").GetComponent<EncounterHandler>().canDie = true;
        gameObject.SetActive(false);
    }

    public void openWindow(Sprite i, string s)
    {
        gameObject.SetActive(true);
        GameObject.Find("EncounterHandler").GetComponent<EncounterHandler>().canDie = false;
        MainImage.sprite = i;
        MainText.text = s;
    }
}
