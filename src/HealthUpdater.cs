using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Health bar for one encounter; it shows live values only while that encounter is current.
/// </summary>
public class HealthUpdater : MonoBehaviour
{
    // Store Encounter object that the heatlhbar is base on
    public GameObject encounter;

    // Stores the encounter handler and Gold updater
    private EncounterHandler EH;
    private GoldUpdater GU;
    
    private string maxHPFormatted;

    private void Awake()
    {
        // find the Encounter handler
        EH = GameObject.Find("EncounterHandler").GetComponent<EncounterHandler>();
       // find the formatter
        GU = GameObject.Find("GoldHandler").GetComponent<GoldUpdater>();
    }
    // Update is called once per frame
    void Update()
    {
        // checks if the encounter of this health bar is the current encounter
        if (EH.currentEncounter == encounter)
        {
            // Update the health bar and the text
            gameObject.GetComponent<Slider>().maxValue = (float)EH.MaxHealth;

            // The slider maximum is set before the value, so the value is not clamped to an old
            // maximum.
            gameObject.GetComponentInChildren<Text>().text = GU.formatGold(EH.Health) + " / " + GU.formatGold(EH.MaxHealth);

            gameObject.GetComponent<Slider>().value = (float)EH.Health;
        }
        else
        {
            // For encounters that are not current, the bar shows zero against the current max
            // health.
            gameObject.GetComponentInChildren<Text>().text = 0.ToString() + " / " + GU.formatGold(EH.MaxHealth);
            gameObject.GetComponent<Slider>().value = 0;
        }
    }
}
