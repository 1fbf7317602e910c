using UnityEngine;
using UnityEngine.UI;

public class GoldUpdater : MonoBehaviour
{
    private GameObject Player;

    // Start is called before the first frame update
    void Start()
    {
        // Finds the player handler that handles the gold so it can get the gold
        Player = GameObject.Find("PlayerHandler");
    }

    // Update is called once per frame
    void Update()
    {
        // Gets and formats the gold to display to the user
        gameObject.GetComponent<Text>().text = formatGold( Player.GetComponent<PlayerHandler>().gold);
    }

    // Formats the gold
    public string formatGold(double Gold)
    {
        // Stays empty only if no branch below matches, which happens at 1e+35 and above.
        string text = "";

        // finds the lowest from the double
        Gold = Mathf.Floor((float)Gold);

        // Condenses the number based on how big it is
        if (Gold < 1000)
        {
            // The "###" format writes nothing for zero, so the zero check at the end is what shows
            // "0".
            text = Gold.ToString("###");
        }
        else if (Gold < 1000000)
        {
            // Example: 12345 divided by 1000 gives 12.345, shown as "12.3 K".
            text = (Gold / 1000).ToString("0.#") +" K";
        }
        else if (Gold < 1000000000)
        {
            text = (Gold / 1000000).ToString("0.#") + " M";
        }
        else if (Gold < 1000000000000)
        {
            text = (Gold / 1000000000).ToString("0.#") + " B";
        }
        else if (Gold < 1e+15)
        {
            text = (Gold / 1e+12).ToString("0.#") + " T";
        }
        else if (Gold < 1e+18)
        {
            text = (Gold / 1e+15).ToString("0.#") + " Q";
        }
        else if (Gold < 1e+21)
        {
            text = (Gold / 1e+18).ToString("0.#") + " q";
        }
        else if (Gold < 1e+24)
        {
            text = (Gold / 1e+21).ToString("0.#") + " S";
        }
        else if (Gold < 1e+26)
        {
            text = (Gold / 1e+24).ToString("0.#") + " s";
        }
        else if (Gold < 1e+29)
        {
            text = (Gold / 1e+27).ToString("0.#") + " O";
        }
        else if (Gold < 1e+32)
        {
            text = (Gold / 1e+30).ToString("0.#") + " N";
        }
        else if (Gold < 1e+35)
        {
            text = (Gold / 1e+33).ToString("0.#") + " D";
        }
        // Must run after the range checks, because "###" renders zero as an empty string.
        if (Gold == 0)
        {
            text = "0";
        }
        return text;
    }
}
