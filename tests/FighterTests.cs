/*
 * Plays each fighter's five moves as player one and checks the results in the fight's own numbers:
 * health lost by the other player, ammo spent and reloaded, projectiles counted with Spawned, and
 * hit, block and whip boxes switched on and off over time. The last tests cover focus cutting
 * pellet counts and backup samurai driven by keyboard keys.
 */
using UnityEngine;
using Xunit;
using static Play;

public class FighterTests
{
    [Fact]
    public void GangsterGunRifleDodgeReloadAndShotgun()
    {
        FightManager fm = Fight(1, 2);
        Gangster gangster = Find<Gangster>();
        // Fight(1, 2) sets the gangster against the mobster; move1 costs one round and one health,
        // 24 to 23 and 50 to 49.
        Do("P1move1", "wait 1.2");
        Assert.Equal((49, 23), (fm.P2HP, gangster.ammo));
        Do("P1move2");
        // Spawned(name, 1.2) steps 72 empty frames and counts distinct objects; the three bullets
        // cost three rounds and three health, 23 to 20 and 49 to 46.
        Assert.Equal(3, Spawned("bullet", 1.2));
        Assert.Equal((46, 20), (fm.P2HP, gangster.ammo));
        Do("P1move3", "wait 0.1");
        Assert.False(gangster.hitBox.enabled);
        // The dodge clears the hit box for most of a second; reload then refills to 24 within 1.1
        // s.
        Do("wait 1", "P1move5", "wait 1.1");
        Assert.True(gangster.hitBox.enabled);
        Assert.Equal(24, gangster.ammo);
        Do("P1move4");
        Assert.Equal(6, Spawned("pellet", 1.2));
        // Two rounds are fewer than the three the burst uses, so move2 fires nothing and spends
        // nothing.
        gangster.ammo = 2;
        Do("P1move2");
        Assert.Equal(0, Spawned("bullet", 1));
        Assert.Equal(2, gangster.ammo);
    }

    [Fact]
    public void MobsterShotBurstParryReloadAndSniper()
    {
        FightManager fm = Fight(2, 1);
        Mobster mobster = Find<Mobster>();
        Do("P1move1", "wait 1.2");
        Assert.Equal((49, 19), (fm.P2HP, mobster.ammo));
        Do("P1move2");
        // The burst of ten spends ten rounds for ten health (19 to 9, 49 to 39); with nine left,
        // the next move2 fires nothing.
        Assert.Equal(10, Spawned("bullet", 1.2));
        Assert.Equal((39, 9), (fm.P2HP, mobster.ammo));
        Do("P1move2");
        Assert.Equal(0, Spawned("bullet", 1));
        Do("P1move5", "wait 1.1");
        Assert.Equal(20, mobster.ammo);
        // The parry box is up 0.4 s in and down again by 1.1 s.
        Do("P1move3", "wait 0.4");
        Assert.True(mobster.blockBox.enabled);
        Do("wait 0.7");
        Assert.False(mobster.blockBox.enabled);

        // The target appears 0.35 s after the sniper press; a second move4 pressed 1.15 s after
        // the first leaves the animator on idle, and later the sniper object sits at -19 degrees
        // about z before two health are lost.
        Do("P1move4", "wait 0.35");
        Assert.Equal(1, Count("target"));
        Do("wait 0.8", "P1move4");
        Assert.Equal("Mobster(idle)", mobster.anim.state);
        Do("wait 1.15");
        Assert.Equal(-19, Named("sniper").transform.eulerAngles.z);
        int hp = fm.P2HP;
        Do("wait 0.5");
        Assert.Equal(hp - 2, fm.P2HP);
    }

    [Fact]
    public void AgentDoubleShotChargedRifleDodgeReloadAndHeldMinigun()
    {
        FightManager fm = Fight(3, 1);
        Agent agent = Find<Agent>();
        // The agent's move1 takes two rounds and two health, 30 to 28 and 50 to 48.
        Do("P1move1", "wait 1.2");
        Assert.Equal((48, 28), (fm.P2HP, agent.ammo));
        // While move2 is held no rifle shot spawns even after 1.3 s; releasing it spawns one
        // within 0.3 s, costing one round and two health (28 to 27, 48 to 46).
        Do("+P1move2", "wait 1.3");
        Assert.Equal(0, Count("rifle"));
        Do("-P1move2");
        Assert.Equal(1, Spawned("rifle", 0.3));
        Do("wait 1.2");
        Assert.Equal((46, 27), (fm.P2HP, agent.ammo));
        Do("P1move3", "wait 0.1");
        Assert.False(agent.hitBox.enabled);
        Do("wait 1", "P1move5", "wait 1.1");
        Assert.Equal(30, agent.ammo);
        // Holding move4 for two seconds (120 frames) fires 8 to 14 minigun shots at one round
        // each, and no round is spent in the second after release.
        Do("+P1move4");
        int shots = Spawned("minigun", 2);
        Do("-P1move4");
        Assert.InRange(shots, 8, 14);
        Assert.Equal(30 - shots, agent.ammo);
        Do("wait 1");
        Assert.Equal(30 - shots, agent.ammo);
    }

    [Fact]
    public void CowboyRevolverSpreadBlockReloadAndHeldWhip()
    {
        FightManager fm = Fight(4, 1);
        Cowboy cowboy = Find<Cowboy>();
        // The cowboy's move1 takes one of six rounds; the six-bullet spread then spends only one
        // more, 5 to 4.
        Do("P1move1", "wait 1.2");
        Assert.Equal((49, 5), (fm.P2HP, cowboy.ammo));
        Do("P1move2");
        Assert.Equal(6, Spawned("bullet", 1.2));
        Assert.Equal(4, cowboy.ammo);
        // The block box is up at once and gone within 0.2 s.
        Do("P1move3");
        Assert.True(cowboy.blockBox.enabled);
        Do("wait 0.2");
        Assert.False(cowboy.blockBox.enabled);
        Do("wait 1", "P1move5", "wait 1.1");
        Assert.Equal(6, cowboy.ammo);
        // After move4 is held for 1.1 s the whip's box and sound are on; its push is 238 - 38 ×
        // focus, so 162 at focus 2, and it is weaker 1.4 s later while still held.
        Do("+P1move4", "wait 1.1");
        Assert.True(cowboy.whipBox.enabled && cowboy.whip.isPlaying);
        float push = cowboy.whipEf.forceMagnitude;
        Assert.Equal(238 - 38 * cowboy.focus, push);
        Do("wait 1.4");
        Assert.True(cowboy.whipEf.forceMagnitude < push);
        Do("-P1move4", "wait 0.1");
        Assert.False(cowboy.whipBox.enabled);

        // Player 2 faces left, so its move1 and move3 are swapped: P2move3 fires, P2move1 blocks.
        fm = Fight(1, 4);
        Do("P2move3", "wait 1.2", "P2move1");
        Assert.Equal(49, fm.P1HP);
        Assert.True(Find<Cowboy>().blockBox.enabled);
    }

    [Fact]
    public void SamuraiSlashWaveGuardAndVolley()
    {
        FightManager fm = Fight(5, 1);
        Samurai samurai = Find<Samurai>();
        // At focus 2 the slash flies at speed 34 and takes two health (50 to 48); the wave that
        // follows carries no damage, so health stays 48.
        samurai.focus = 2;
        Do("P1move1", "wait 0.45");
        Assert.Equal(34, Named("slash").GetComponent<BulletType2>().speed);
        Do("wait 1");
        Assert.Equal(48, fm.P2HP);
        Do("P1move2", "wait 0.55");
        Assert.Equal(0, Named("wave").GetComponent<BulletType2>().damage);
        Do("wait 1");
        Assert.Equal(48, fm.P2HP);
        // The guard is up 0.3 s in and down by 0.7 s.
        Do("P1move3", "wait 0.3");
        Assert.True(samurai.blockBox.enabled);
        Do("wait 0.4");
        Assert.False(samurai.blockBox.enabled);
        Do("wait 0.4", "P1move4");
        Assert.Equal(6, Spawned("shuriken", 1.2));
    }

    [Fact]
    public void PiratePistolHeavyShotReflectReloadAndDrink()
    {
        FightManager fm = Fight(6, 1);
        Pirate pirate = Find<Pirate>();
        // The pirate holds five rounds: move1 takes one round and one health, the heavy shot one
        // round and five health (4 to 3, 49 to 44).
        Do("P1move1", "wait 1.2");
        Assert.Equal((49, 4), (fm.P2HP, pirate.ammo));
        Do("P1move2", "wait 1.5");
        Assert.Equal((44, 3), (fm.P2HP, pirate.ammo));
        Do("P1move3");
        Assert.True(pirate.blockBox.enabled && pirate.reflect.isPlaying);
        Do("wait 0.1");
        Assert.False(pirate.blockBox.enabled);
        Do("wait 1", "P1move5", "wait 1.1");
        Assert.Equal(5, pirate.ammo);
        // Drinking at focus 1 heals three, 40 to 43.
        fm.P1HP = 40;
        pirate.focus = 1;
        Do("P1move4", "wait 1.1");
        Assert.Equal(43, fm.P1HP);
    }

    [Fact]
    public void PirateHealStopsAtHpMaxAndAHitCancelsIt()
    {
        FightManager fm = Fight(6, 1);
        // From 49 the drink heals only up to 50, the starting health.
        fm.P1HP = 49;
        Do("P1move4", "wait 1.1");
        Assert.Equal(50, fm.P1HP);
        fm.P1HP = 40;
        // Player two's gangster fires with P2move3 while the drink plays; health ends at 39, one
        // below, with no heal added.
        Do("P1move4", "P2move3", "wait 1.1");
        Assert.Equal(39, fm.P1HP);
    }

    [Fact]
    public void NinjaSlashBladeParryAndGust()
    {
        FightManager fm = Fight(7, 1);
        Ninja ninja = Find<Ninja>();
        // The ninja's slash and blade take one health each.
        Do("P1move1", "wait 1.2");
        Assert.Equal(49, fm.P2HP);
        Do("P1move2", "wait 1.2");
        Assert.Equal(48, fm.P2HP);
        // The parry box is up 0.15 s in and down by 0.3 s.
        Do("P1move3", "wait 0.15");
        Assert.True(ninja.blockBox.enabled);
        Do("wait 0.15");
        Assert.False(ninja.blockBox.enabled);
        Do("wait 0.8");
        ninja.focus = 2;
        Do("P1move4", "wait 0.15");
        AreaEffector2D gust = Named("gust").GetComponent<AreaEffector2D>();
        Assert.Equal((4f, 0f), (gust.drag, gust.forceAngle));
    }

    [Fact]
    public void ShotgunAndSpreadPelletsFallWithFocus()
    {
        Fight(1, 4);
        // At focus 0 the shotgun spawned six pellets and the spread six bullets; focus 3 leaves
        // the gangster five pellets and focus 4 leaves the cowboy two bullets.
        Find<Gangster>().focus = 3;
        Do("P1move4");
        Assert.Equal(5, Spawned("pellet", 1.2));
        // The cowboy is player two here, and P2move2 still fires its spread, as only move1 and
        // move3 are swapped for the mirrored side.
        Find<Cowboy>().focus = 4;
        Do("P2move2");
        Assert.Equal(2, Spawned("bullet", 1.2));
    }

    [Fact]
    public void BackupSamuraiPlaysOnTheKeys()
    {
        FightManager fm = Fight(1, 2);
        // SamuraiPrefab(true) gives a samurai with a backup component; the two copies stand at x
        // -2 and 2 and are set to players 1 and 2 by hand, beside the fight's own gangster and
        // mobster.
        GameObject prefab = Scenes.SamuraiPrefab(true);
        backup one = Object.Instantiate(prefab, new Vector3(-2, 0, 0), Quaternion.identity).GetComponent<backup>();
        backup two = Object.Instantiate(prefab, new Vector3(2, 0, 0), Quaternion.identity).GetComponent<backup>();
        one.Player = 1;
        two.Player = 2;
        // Key D costs player two two health and LeftArrow then costs player one two; backup two,
        // set to player 2, faces left with scale x -1.
        Do("D", "wait 1.1");
        Assert.Equal((50, 48), (fm.P1HP, fm.P2HP));
        Do("LeftArrow", "wait 1.1");
        Assert.Equal((48, 48), (fm.P1HP, fm.P2HP));
        Assert.Equal(-1, two.transform.localScale.x);
        // W spawns one wave, A raises backup one's guard and S throws six shuriken, the same
        // counts as the samurai fighter's moves.
        Do("W");
        Assert.Equal(1, Spawned("wave", 0.6));
        Do("wait 0.5", "A", "wait 0.3");
        Assert.True(one.blockBox.enabled);
        Do("wait 0.8", "S");
        Assert.Equal(6, Spawned("shuriken", 1.2));
    }
}
