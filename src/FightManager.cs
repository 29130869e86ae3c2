/*
 * Runs one match between two characters. On enable it sets both sides to 50 HP, reads the chosen
 * character ids from PlayerPrefs, spawns one prefab at each spawn point and applies the sound and
 * light-ray settings. The spawned character scripts write their HP, focus and ammo back into this
 * component's public fields. Each frame Update turns those fields into HUD text, focus-bar widths,
 * and particle and reload markers. When either HP reaches zero or below, SetEnd plays the knockout
 * and returns to scene 0; Escape returns there at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FightManager : MonoBehaviour
{
    /// <summary>
    /// Prefabs indexed by character id minus one. SetPlayers picks the component to tag from the
    /// same id: 1 is Gangster, and so on up to 7, Ninja.
    /// </summary>
    public List<GameObject> Characters = new List<GameObject>();
    public int P1;
    public int P2;
    public int HpMax;
    public int P1HP;
    public int P2HP;
    public int P1Focus;
    public int P2Focus;
    public Transform P1Point;
    public Transform P2Point;
    public Transform P1FocDisp;
    public Transform P2FocDisp;
    public GameObject P1Particle;
    public GameObject P2Particle;
    public GameObject Reload1;
    public GameObject Reload2;

    public GameObject death;

    public GameObject MoonRays;
    public DirtyLensFlare LenF;

    /// <summary>
    /// Full widths of the focus bars, taken from their starting scale in OnEnable.
    /// </summary>
    float P1FocMax, P2FocMax;
    bool playing;
    public int P1ammo;
    public int P2ammo;
    public Text HpDisp1;
    public Text HpDisp2;
    public Text AmmoDisp1;
    public Text AmmoDisp2;

    void OnEnable()
    {
        HpMax = 50;
        GameObject.Find("Canvas").SetActive(true);
        P1 = PlayerPrefs.GetInt("player1");
        P2 = PlayerPrefs.GetInt("player2");
        P1HP = HpMax;
        P2HP = HpMax;
        // Captured before any Update runs, because Update overwrites the x scale every frame and
        // the starting width would then be lost.
        P1FocMax = P1FocDisp.localScale.x;
        P2FocMax = P2FocDisp.localScale.x;
        SetPlayers();

        // Gates the end-of-match check so the knockout sequence starts once.
        playing = true;
        settings();
    }

    void Update()
    {
        HpDisp1.text = P1HP.ToString();
        HpDisp2.text = P2HP.ToString();
        // The bar shrinks as focus grows. Focus 0 keeps the full width, focus 2 gives 60% and
        // focus 5 gives zero.
        P1FocDisp.localScale = new Vector3(P1FocMax * (1 - (P1Focus / 5f)), P1FocDisp.localScale.y, P1FocDisp.localScale.z);
        P2FocDisp.localScale = new Vector3(P2FocMax * (1 - (P2Focus / 5f)), P2FocDisp.localScale.y, P2FocDisp.localScale.z);
        setText();
        setParticle();
        // Clearing playing in the same frame stops SetEnd from starting again on later frames
        // while HP stays at or below zero.
        if ((P1HP <= 0 && playing) || (P2HP <= 0 && playing))
        {
            StartCoroutine(SetEnd());
            playing = false;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene(0);
        }
    }

    public void setText()
    {
        // Ids 5 and 7 (Samurai and Ninja) show "!!!" instead of an ammo count; the Samurai script
        // shown never writes P1ammo or P2ammo.
        if(P1 != 5 && P1!= 7)
        {
            AmmoDisp1.text = P1ammo.ToString();
        }
        else
        {
            AmmoDisp1.text = "!!!";
        }

        if (P2 != 5 && P2 != 7)
        {
            AmmoDisp2.text = P2ammo.ToString();
        }
        else
        {
            AmmoDisp2.text = "!!!";
        }
    }

    public void SetPlayers()
    {
        // Ids are 1-based, so id 1 spawns Characters[0]. The Player number set on the spawned
        // script chooses its input axes, its facing and which HP and focus fields it writes.
        GameObject player1 = Instantiate(Characters[P1 - 1], P1Point.position, Quaternion.identity);
        if (P1 == 1)
        {
            player1.GetComponent<Gangster>().Player = 1;
        }
        if (P1 == 2)
        {
            player1.GetComponent<Mobster>().Player = 1;
        }
        if (P1 == 3)
        {
            player1.GetComponent<Agent>().Player = 1;
        }
        if (P1 == 4)
        {
            player1.GetComponent<Cowboy>().Player = 1;
        }
        if (P1 == 5)
        {
            player1.GetComponent<Samurai>().Player = 1;
        }
        if (P1 == 6)
        {
            player1.GetComponent<Pirate>().Player = 1;
        }
        if (P1 == 7)
        {
            player1.GetComponent<Ninja>().Player = 1;
        }

        GameObject player2 = Instantiate(Characters[P2 - 1], P2Point.position, Quaternion.identity);
        if (P2 == 1)
        {
            player2.GetComponent<Gangster>().Player = 2;
        }
        if (P2 == 2)
        {
            player2.GetComponent<Mobster>().Player = 2;
        }
        if (P2 == 3)
        {
            player2.GetComponent<Agent>().Player = 2;
        }
        if (P2 == 4)
        {
            player2.GetComponent<Cowboy>().Player = 2;
        }
        if (P2 == 5)
        {
            player2.GetComponent<Samurai>().Player = 2;
        }
        if (P2 == 6)
        {
            player2.GetComponent<Pirate>().Player = 2;
        }
        if (P2 == 7)
        {
            player2.GetComponent<Ninja>().Player = 2;
        }
    }
    void setParticle()
    {
        // The particle shows only at zero focus.
        if (P1Focus == 0)
        {
            P1Particle.SetActive(true);
        }
        else
        {
            P1Particle.SetActive(false);
        }
        if (P2Focus == 0)
        {
            P2Particle.SetActive(true);
        }
        else
        {
            P2Particle.SetActive(false);
        }
        // The reload marker shows only for characters that use ammo and have none left.
        if (P1ammo <= 0 && P1 != 5 && P1 != 7)
        {
            Reload1.SetActive(true);
        }
        else
        {
            Reload1.SetActive(false);
        }

        if (P2ammo <= 0 && P2 != 5 && P2 != 7)
        {
            Reload2.SetActive(true);
        }
        else
        {
            Reload2.SetActive(false);
        }
    }

    void settings()
    {
        // Reads the keys that Menu.settings writes. A missing key reads as 0, which pauses audio
        // and hides the rays. Values other than 0 or 1 leave the current state as it is.
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioListener.pause = false;
        }
        else if (PlayerPrefs.GetInt("sound") == 0)
        {
            AudioListener.pause = true;
        }
        if (PlayerPrefs.GetInt("rays") == 1)
        {
            MoonRays.SetActive(true);
            LenF.enabled = true;
        }else if(PlayerPrefs.GetInt("rays") == 0)
        {
            MoonRays.SetActive(false);
            LenF.enabled = false;
        }
    }



    /// <summary>
    /// Hides the HUD and spawns the death effect at each side at or below zero HP, so a double
    /// knockout spawns two. It then waits two unscaled seconds and loads scene 0.
    /// </summary>
    IEnumerator SetEnd()
    {
        GameObject.Find("Canvas").SetActive(false);
        if (P1HP <= 0)
        {
                Instantiate(death, P1Point.position, Quaternion.identity);
        }
        if (P2HP <= 0)
        {
                Instantiate(death, P2Point.position, Quaternion.identity);
        }
        yield return new WaitForSecondsRealtime(2f);

        SceneManager.LoadScene(0);
        yield return null;
    }
}
