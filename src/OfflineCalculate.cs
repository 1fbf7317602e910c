/*
 * Offline-earnings popup: each enable shows gold formatted by GoldUpdater, and claim and AD both
 * add that same gold to the player and hide the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfflineCalculate : MonoBehaviour
{
    public double gold;
    public GameObject PH;
    public Text bodyText;
    public GameObject GH;
    /// <summary>
    /// PH is only looked up here, so claim and AD need the popup to have been enabled first.
    /// </summary>
    private void OnEnable()
    {
        PH = GameObject.Find("PlayerHandler");
        GH = GameObject.Find("GoldHandler");
        bodyText.text = "While you were away you earned " + GH.GetComponent<GoldUpdater>().formatGold(gold) + " Gold!";
    }
    public void claim()
    {
        PH.GetComponent<PlayerHandler>().gold += gold;
        gameObject.SetActive(false);
    }
    public void AD()
    {
        PH.GetComponent<PlayerHandler>().gold += gold;
        gameObject.SetActive(false);
    }
}
