/*
 * Drives the title scene as a small state machine on gameType: UI buttons call GameMode1,
 * GameMode2, sound, moon and Exit, while Update polls input every frame. During character
 * selection each player steps through the sprite list with the move1 and move3 axes, confirms with
 * move4 and cancels with move2. Once both picks are confirmed and GameSet is true, startMatch
 * stores them as player1 and player2 in PlayerPrefs and loads scene 1. The sound and rays toggles
 * are written to PlayerPrefs every frame for the fight scene to read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    public List<Sprite> Characters = new List<Sprite>();
    /// <summary>
    /// 0 shows only the start panel, 1 is character selection, and 2 shows the settings panel with
    /// the start panel; StartPanelRemove applies these each frame.
    /// </summary>
    public int gameType;
    public GameObject StartPanel;
    public GameObject SettingPanel;
    /// <summary>
    /// Browsed 1-based index into Characters for each player, wrapped within the list.
    /// </summary>
    int P1character, P2character;
    /// <summary>
    /// Confirmed picks. -1 means not chosen yet; any other value is the 1-based character id later
    /// saved as player1 or player2.
    /// </summary>
    int P1, P2;
    public bool soundON, moonON;

    public bool GameSet;

    public GameObject Check1, Check2;
    public GameObject Dot1, Dot2;

    public GameObject dimmer;

    public SpriteRenderer P1SR;
    public SpriteRenderer P2SR;

    void Start()
    {
        StartPanel.SetActive(true);
        GameSet = false;
        soundON = true;
        moonON = true;
        P1character = 1;
        P2character = 1;
        P1 = -1;
        P2 = -1;
        Check1.SetActive(false);
        Check2.SetActive(false);
        dimmer.SetActive(false);
        Dot1.SetActive(false);
        Dot2.SetActive(false);
        gameType = 0;
    }
    void Update()
    {
        StartPanelRemove();
        setChecks();
        // Set when both picks are confirmed, or when both confirm buttons go down in the same
        // frame. Once set, GameSet stays true until Start runs again.
        if ((P1 != -1 && P2 != -1) || (Input.GetButtonDown("P1move4") && Input.GetButtonDown("P2move4")))
        {
            GameSet = true;
        }
        // Selection input is read in modes 1 and 2, but player 2 can browse only in mode 1.
        if (gameType != 0)
        {
            setSprites();
            P1Selcetion();
            if (gameType == 1)
            {
                P2Selcetion();
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            gameType = 0;
            P1 = -1;
            P2 = -1;
        }
        // GameSet is checked before the selection methods run. If it was still false, the match
        // therefore starts one frame after the second pick is confirmed.
        startMatch();
        settings();
        if (P1 != -1 && P2 != -1)
        {
            dimmer.SetActive(true);
        }
        else
        {
            dimmer.SetActive(false);
        }
    }

    public void StartPanelRemove()
    {
        if(gameType == 1)
        {
            StartPanel.SetActive(false);
            SettingPanel.SetActive(false);
            P1SR.enabled = true;
            P2SR.enabled = true;
        }else if(gameType == 2)
        {
            StartPanel.SetActive(true);
            SettingPanel.SetActive(true);
            P1SR.enabled = false;
            P2SR.enabled = false;
        }
        else if(gameType == 0)
        {
            StartPanel.SetActive(true);
            SettingPanel.SetActive(false);
            P1SR.enabled = false;
            P2SR.enabled = false;
        }
    }

    void P1Selcetion()
    {
        if (Input.GetButtonDown("P1move3") && P1 == -1)
        {
            P1character--;
        }
        if (Input.GetButtonDown("P1move1") && P1 == -1)
        {
            P1character++;
        }
        // With seven sprites, stepping left from 1 gives 0, which wraps to 7. Stepping right from
        // 7 gives 8, which wraps to 1.
        if (P1character <= 0)
        {
            P1character = Characters.Count;
        }
        if (P1character >= Characters.Count + 1)
        {
            P1character = 1;
        }
        // Confirming copies the browsed index. While a pick stands, the browse buttons are
        // ignored.
        if (Input.GetButtonDown("P1move4") && P1 == -1)
        {
            P1 = P1character;
        }
        if (Input.GetButtonDown("P1move2") && P1 != 0)
        {
            P1 = -1;
        }
    }

    void setChecks()
    {
        if (P1 != -1)
        {
            Check1.SetActive(true);
        }
        else
        {
            Check1.SetActive(false);
        }
        if (P2 != -1)
        {
            Check2.SetActive(true);
        }
        else
        {
            Check2.SetActive(false);
        }
    }

    void P2Selcetion()
    {
        if (Input.GetButtonDown("P2move3") && P2 == -1)
        {
            P2character--;
        }
        if (Input.GetButtonDown("P2move1") && P2 == -1)
        {
            P2character++;
        }
        if (P2character <= 0)
        {
            P2character = Characters.Count;
        }
        if (P2character >= Characters.Count + 1)
        {
            P2character = 1;
        }
        if (Input.GetButtonDown("P2move4") && P2 == -1)
        {
            P2 = P2character;
        }
        if (Input.GetButtonDown("P2move2") && P2 != -1)
        {
            P2 = -1;
        }
    }
    void setSprites()
    {
        if (P1character != -1)
        {
            // Indexed 1-based like the fight's prefab list, so index 1 shows Characters[0].
            P1SR.sprite = Characters[P1character - 1];
        }
        if (P2character != -1)
        {
            P2SR.sprite = Characters[P2character - 1];
        }
    }

    public void GameMode1()
    {
        gameType = 1;
    }

    void startMatch()
    {
        if (P1 != -1 && P2 != -1 && gameType == 1 && GameSet == true)
        {
            // These are the keys FightManager.OnEnable reads back.
            PlayerPrefs.SetInt("player1", P1);
            PlayerPrefs.SetInt("player2", P2);
            SceneManager.LoadScene(1);
        }
    }

    public void GameMode2()
    {
        // Toggles the settings view between 0 and 2. From mode 1 it does nothing.
        if (gameType == 0)
        {
            gameType = 2;
        }
        else if (gameType == 2)
        {
            gameType = 0;
        }
    }

    public void fifty()
    {
        if (P1 != -1 && P2 != -1)
        {
            GameSet = true;
        }
    }

    /// <summary>
    /// Writes both preferences every frame, so the next scene reads the latest toggles. The dots
    /// mark the enabled options only while the settings view is open.
    /// </summary>
    public void settings()
    {
        if (soundON == true)
        {
            PlayerPrefs.SetInt("sound", 1);
        }
        else
        {
            PlayerPrefs.SetInt("sound", 0);
        }

        if (moonON == true)
        {
            PlayerPrefs.SetInt("rays", 1);
        }
        else
        {
            PlayerPrefs.SetInt("rays", 0);
        }
        if (soundON == true && gameType == 2)
        {
            Dot1.SetActive(true);
        }
        else
        {
            Dot1.SetActive(false);
        }
        if (moonON == true && gameType == 2)
        {
            Dot2.SetActive(true);
            
        }else {
            Dot2.SetActive(false);
        }
    }

    public void sound()
    {
        // The flipped flag reaches PlayerPrefs on the next settings call from Update.
        if (soundON == true)
        {
            soundON = false;
        }
        else if (soundON == false)
        {
            soundON = true;
        }
    }
    public void moon()
    {
        if (moonON == true)
        {
            moonON = false;
        }
        else if (moonON == false)
        {
            moonON = true;
        }
    }

    public void Exit()
    {
        Application.Quit();
    }
}
