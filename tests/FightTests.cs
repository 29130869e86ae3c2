/*
 * Plays fights started through the menu and checks what FightManager shows and decides: start
 * points and facing, the HUD readouts, the reload and timer markers, focus clamping and drain, and
 * the return to the menu scene after a knockout or Escape.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class FightTests
{
    /// <summary>
    /// Named yields null when no object has that name, so a missing HUD object fails here with a
    /// null reference rather than an assertion.
    /// </summary>
    static string Text(string name)
    {
        return Named(name).GetComponent<Text>().text;
    }

    [Fact]
    public void FightersStartAtTheirPointsAndTheHudShowsThem()
    {
        FightManager fm = Fight(1, 5);
        Gangster gangster = Find<Gangster>();
        Samurai samurai = Find<Samurai>();
        Assert.Equal(-5, gangster.transform.position.x);
        Assert.Equal(5, samurai.transform.position.x);
        Assert.Equal(-1, samurai.transform.localScale.x);
        Assert.Equal(("50", "50"), (Text("HpDisp1"), Text("HpDisp2")));
        Assert.Equal(("24", "!!!"), (Text("AmmoDisp1"), Text("AmmoDisp2")));
        Assert.Equal(1, fm.P1FocDisp.localScale.x);
        Assert.True(fm.P1Particle.activeSelf && Named("Timer1").activeSelf && Named("MoonRays").activeSelf);
        Assert.False(fm.Reload1.activeSelf || fm.Reload2.activeSelf || AudioListener.pause);
        Assert.True(fm.LenF.enabled);

        gangster.focus = 5;
        gangster.ammo = 0;
        samurai.focus = 2;
        // Two frames let the new values reach the HUD; the bar widths fit 1 - focus / 5, so focus
        // 5 gives 0, focus 2 gives 0.6 and a full bar is 1.
        Do("", "");
        Assert.Equal(0, fm.P1FocDisp.localScale.x);
        Assert.Equal(0.6f, fm.P2FocDisp.localScale.x, 3);
        Assert.False(fm.P1Particle.activeSelf || fm.P2Particle.activeSelf || fm.Reload2.activeSelf);
        Assert.True(fm.Reload1.activeSelf);
        Do("P1move3");
        Assert.False(Named("Timer1").activeSelf);
        Assert.True(Named("Timer2").activeSelf);
    }

    [Fact]
    public void ALoserEndsTheFightAndTheMenuLoadsTwoSecondsLater()
    {
        FightManager fm = Fight(1, 2);
        fm.P2HP = 0;
        Do("");
        Assert.False(Named("Canvas").activeSelf);
        Assert.Equal(5, Named("death").transform.position.x);
        // The menu scene loads between 1.9 s and 2.1 s after the knockout frame.
        Do("wait 1.9");
        Assert.Equal(1, Engine.Scene);
        Do("wait 0.2");
        Assert.Equal(0, Engine.Scene);

        Fight(1, 2);
        Do("Escape");
        Assert.Equal(0, Engine.Scene);
    }

    [Fact]
    public void FocusIsClampedAndDrainsWhileIdle()
    {
        FightManager fm = Fight(1, 2);
        Gangster gangster = Find<Gangster>();
        // P1Focus is clamped to 0..5 (9 shows as 5, -3 as 0); idle focus 3 drains to 0 within 1.4
        // s, while after a move it still holds 3 after 0.9 s.
        gangster.focus = 9;
        Do("");
        Assert.Equal(5, fm.P1Focus);
        gangster.focus = -3;
        Do("");
        Assert.Equal(0, fm.P1Focus);
        gangster.focus = 3;
        Do("wait 1.4");
        Assert.Equal(0, gangster.focus);
        gangster.focus = 3;
        Do("P1move3", "wait 0.9");
        Assert.Equal(3, gangster.focus);
    }
}
