/*
 * Handles one tile: a tap through isPressed adds a point once, while an untapped tile whose
 * diepoint falls 5 units below the camera ends the game, mutes the music and schedules the disable
 * animation. Any tile 7 units below the camera is destroyed.
 */
using UnityEngine;

public class GoUpTile : MonoBehaviour
{
    private bool ispressed;
    public GameObject diepoint;
    private bool onetime = false;

    public void isPressed()
    {
        if (!ispressed)
        {
            PianoTilesControl.score++;
            ispressed = true;
        }
    }

    void Start()
    {

    }

    void End()
    {
        GetComponent<Animator>().SetTrigger("Disabled");
    }

    void Update()
    {
        if (PianoTilesControl.isDead)
        {
            GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
        }

        if (ispressed)
        {
            GetComponent<UnityEngine.UI.Button>().interactable = false;
        }

        else if (!ispressed)
        {
            // onetime keeps the death sequence from repeating on later frames while the tile stays
            // below the line.
            if (this.diepoint.transform.position.y < Camera.main.transform.position.y - 5 && !onetime)
            {
                Invoke("End", 1.5f);
                PianoTilesControl.isDead = true;
                onetime = true;
                GameObject.Find("Music").GetComponent<AudioSource>().mute = true;
                GetComponent<Animator>().SetTrigger("EndGame");
            }
        }

        if (this.diepoint.transform.position.y < Camera.main.transform.position.y - 7)
        {
            Destroy(gameObject);
        }
    }
}
