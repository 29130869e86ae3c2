/*
 * Drives the menu through typed lines and checks the fighter pick screen, the settings panel and
 * the start panel, and what reaches the fight: picks saved in PlayerPrefs, fighter numbers, and
 * the sound and moon-ray settings.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    /// <summary>
    /// Sprites hold only a name, so the fighter on show is read from the sprite's name.
    /// </summary>
    static string Shown(string renderer)
    {
        return Named(renderer).GetComponent<SpriteRenderer>().sprite.name;
    }

    [Fact]
    public void BothPicksConfirmedLoadTheFightWithThem()
    {
        Host.Start();
        // From Gangster (1), P1move3 steps back and wraps to Ninja (7); two P2move1 steps reach
        // Agent (3).
        Do("click GameMode1", "P1move3", "P2move1", "P2move1");
        Assert.Equal("Ninja", Shown("P1SR"));
        Assert.Equal("Agent", Shown("P2SR"));
        // One confirmed pick only shows its check; the fight loads once both confirm and a frame
        // passes, saving 7 and 3 in FightManager's numbering.
        Do("P1move4");
        Assert.True(Named("Check1").activeSelf);
        Assert.Equal(0, Engine.Scene);
        Do("P2move4", "");
        Assert.Equal(1, Engine.Scene);
        Assert.Equal(7, PlayerPrefs.GetInt("player1"));
        Assert.Equal(3, PlayerPrefs.GetInt("player2"));
        Assert.Equal(1, Find<Ninja>().Player);
        Assert.Equal(2, Find<Agent>().Player);
    }

    [Fact]
    public void SelectionWrapsAndHoldsOnceConfirmedUntilCancelled()
    {
        Host.Start();
        Do("click GameMode1");
        // Seven forward steps cycle through all seven fighters back to Gangster.
        for (int i = 0; i < 7; i++)
        {
            Do("P1move1");
        }
        Assert.Equal("Gangster", Shown("P1SR"));
        // A confirmed pick ignores move1; move2 cancels it, clearing the check, and the next move1
        // steps to Mobster.
        Do("P1move4", "P1move1");
        Assert.Equal("Gangster", Shown("P1SR"));
        Do("P1move2", "P1move1");
        Assert.False(Named("Check1").activeSelf);
        Assert.Equal("Mobster", Shown("P1SR"));
    }

    [Fact]
    public void SettingsToggleAndReachTheFight()
    {
        Host.Start();
        Do("click GameMode2");
        Assert.True(Named("SettingPanel").activeSelf);
        Assert.True(Named("Dot1").activeSelf && Named("Dot2").activeSelf);
        // Each click turns its setting off, saving 0 to PlayerPrefs and hiding its dot; the fight
        // then pauses audio, hides the moon rays and disables LenF.
        Do("click sound", "click moon");
        Assert.False(Named("Dot1").activeSelf || Named("Dot2").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("sound") + PlayerPrefs.GetInt("rays"));
        Do("click GameMode2");
        Assert.False(Named("SettingPanel").activeSelf);
        Do("click GameMode1", "P1move4", "P2move4", "");
        Assert.True(AudioListener.pause);
        Assert.False(Named("MoonRays").activeSelf);
        Assert.False(Find<FightManager>().LenF.enabled);
    }

    [Fact]
    public void EscapeClearsThePicksAndExitQuits()
    {
        Host.Start();
        // Escape drops back to the start panel and clears both checks and player one's sprite;
        // afterwards player two confirming alone keeps scene 0, so player one's earlier confirm
        // did not carry over.
        Do("click GameMode1", "P1move4", "Escape");
        Assert.True(Named("StartPanel").activeSelf);
        Assert.False(Named("Check1").activeSelf || Named("Check2").activeSelf);
        Assert.False(Named("P1SR").GetComponent<SpriteRenderer>().enabled);
        Do("click GameMode1", "P2move4", "");
        Assert.Equal(0, Engine.Scene);
        Do("click Exit");
        Assert.True(Application.quit);
    }
}
