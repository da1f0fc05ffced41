/*
 * Runs the tile game scene: the first click starts the music and a repeating speedup, the camera
 * climbs each frame while the player is alive, and a tile spawns in a random lane whenever the
 * camera passes the next spawn height. The static isDead and score fields are shared with
 * GoUpTile, which sets death and adds points.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PianoTilesControl : MonoBehaviour
{
    public static bool isDead;
    public Text EndScore;
    public Text bestscore;
    public GameObject deathcanvas;
    private float positiony = 2.0f;
    private float posyui = -534f;
    public Text scoretext;
    private int lane = 0;
    private int previousLane = 0;
    public GameObject Canvasm;
    private float speed = 7.0f;
    public GameObject tile;
    public float[] positions;
    public static int score;
    private bool onetime = false;
    private bool started = false;
    public GameObject music;
    public GameObject starttext;
    public AudioClip deathsound;
    public static int counter = 1;

    void Start()
    {
        // Start runs on every scene load, so ads are initialized again after each restart.
        AdsManager.Instance.Initialize(AdsProvider.UnityAds);
        counter++;
        AudioListener.volume = 1.0f;
        deathcanvas.SetActive(false);
        isDead = false;
        score = 0;
        // Moves the UI spawn height three tile steps up before the first spawn: -534 + 3 × 356.79
        // = 536.37.
        for (int t = 0; t < 3; t++)
        {
            posyui += 356.79f;
        }
    }


    public void restart()
    {
        // Start raises counter on each load, so after a reset to 0 the reloaded scene brings it
        // back to 1; the scene reloads whether or not an ad is shown.
        if(counter>=1 && AdsManager.Instance.IsVideoAdReady())
        {
            AdsManager.Instance.ShowVideoAd();
            counter = 0;
        }

        SceneManager.LoadScene("Main");
    }

    public void moresongs()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=SampleStudio");
    }

    void speedup()
    {
        // Called every 3 seconds once started; from 7, speed passes 12 on the 34th call and is
        // capped there.
        speed += 0.15f;

        if (speed >= 12f)
        {
            speed = 12f;
        }
    }

    void setactivecanvas()
    {
        deathcanvas.SetActive(true);
        bestscore.text = "" + PlayerPrefs.GetInt("bestscore");
        EndScore.text = "" + score;
        scoretext.gameObject.SetActive(false);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && !started)
        {
            started = true;
            InvokeRepeating("speedup", 0f, 3f);
            music.GetComponent<AudioSource>().Play();
            starttext.GetComponent<Animator>().SetTrigger("small");
        }

        // The best score is saved on every frame the live score exceeds it.
        if (score > PlayerPrefs.GetInt("bestscore"))
        {
            PlayerPrefs.SetInt("bestscore", score);
        }

        scoretext.text = "" + score;

        if (!isDead && started)
        {
            // The climb is speed × 0.017 per frame, e.g. 0.119 at the starting speed of 7, with no
            // scaling by frame time.
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y + (speed * 0.017f), Camera.main.transform.position.z);
        }

        // onetime makes the death sound and the result canvas, shown 1.5 seconds later, happen
        // once per scene.
        if (isDead && !onetime)
        {
            onetime = true;
            GetComponent<AudioSource>().PlayOneShot(deathsound);
            Invoke("setactivecanvas", 1.5f);
        }

        if (Camera.main.transform.position.y > positiony)
        {
            previousLane = lane;
            // Rerolls until the lane differs from the last one, so consecutive tiles never share a
            // lane; Range(0, 4) yields 0 to 3, so positions needs four entries.
            while (lane == previousLane)
            {
                lane = UnityEngine.Random.Range(0, 4);
            }
            // Each spawn raises the world trigger by 2.5 and the UI y by 356.79, keeping the two
            // heights in step.
            positiony += 2.5f;
            GameObject newTile = Instantiate(tile, new Vector3(positions[lane], posyui, transform.position.z), transform.rotation);
            newTile.transform.SetParent(Canvasm.transform, false);
            posyui += 356.79f;
        }
    }
}
