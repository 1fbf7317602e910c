using UnityEngine;

public class MusicMan : MonoBehaviour
{
    private GameObject EH;
    public AudioClip[] songs;
    private int songIndex;
    // Start is called before the first frame update
    void Start()
    {
        EH = GameObject.Find("EncounterHandler");
        songIndex = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Expects worldIndex to match the song's index in songs, and currentWorld must never be
        // null here.
        if(EH.GetComponent<EncounterHandler>().currentWorld.worldIndex != songIndex)
        {
            songIndex = EH.GetComponent<EncounterHandler>().currentWorld.worldIndex;
            //Can't directly swap songs until they back down
            GetComponent<Animator>().SetBool("Fade", true);
        }
    }

    // called when the song is low enough in sound
    public void songSwap()
    {
        // Called at the bottom of the fade, most likely from an animation event. Clearing Fade
        // lets the volume come back up.
        GetComponent<AudioSource>().clip = songs[songIndex];
        GetComponent<Animator>().SetBool("Fade", false);
        GetComponent<AudioSource>().Play();
    }
}
