using UnityEngine;

/// <summary>
/// Animation-event targets for the battle transition.
/// </summary>
public class Transition : MonoBehaviour
{
    // Simple methods called in Battle animations, self exlpanitory
    public void HalfWay()
    {
        GameObject.Find("EncounterHandler").GetComponent<EncounterHandler>().HalfWayHandler();
    }
    public void OnDelete()
    {
        // Removes the transition object when its animation ends.
        Destroy(gameObject);
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
