/*
 * Fires shots in fights and checks how they travel and end: direction and speed from the mirrored
 * player two, blood on a hit, clashes between shots, cutting and reflecting, and the dust trail
 * and lifetime of a stopped bullet.
 */
using UnityEngine;
using Xunit;
using static Play;

public class ShotTests
{
    [Fact]
    public void PlayerTwoShootsLeftFromItsMirroredPointAndDrawsBlood()
    {
        FightManager fm = Fight(2, 1);
        // With Fight(2, 1) player two is the gangster, whose P2move3 fires; 0.42 s later the shot
        // moves at -40 between x 0 and 3, and it costs player one one health.
        Do("P2move3", "wait 0.42");
        BulletType1 shot = Find<BulletType1>();
        Assert.Equal(-40, shot.Rb.velocity.x);
        Assert.InRange(shot.transform.position.x, 0, 3);
        Assert.Equal(1, Spawned("blood", 0.5));
        Assert.Equal((49, 50), (fm.P1HP, fm.P2HP));
    }

    [Fact]
    public void TheStrongerShotWinsAClashAndTheWeakerLeavesARebound()
    {
        FightManager fm = Fight(1, 2);
        Do("+P1move1", "+P2move3", "-P1move1", "-P2move3");
        Assert.Equal(1, Spawned("rebound", 1));
        Assert.Equal((50, 49), (fm.P1HP, fm.P2HP));
    }

    [Fact]
    public void ShotsAreCutBySwordsTurnedByReflectAndStoppedByWalls()
    {
        FightManager fm = Fight(5, 2);
        Do("P1move2", "P2move3");
        Assert.Equal(1, Spawned("chop", 1));
        Assert.Equal(50, fm.P1HP);

        fm = Fight(6, 1);
        // The pirate's reflect at 0.48 s sends player two's shot back, so player two loses one
        // health.
        Do("P2move3", "wait 0.48", "P1move3", "wait 1");
        Assert.Equal((50, 49), (fm.P1HP, fm.P2HP));

        fm = Fight(2, 1);
        Do("+P1move1", "+P2move1", "-P1move1", "-P2move1", "wait 1");
        Assert.Equal(0, Count("bullet"));
        Assert.Equal(50, fm.P2HP);
    }

    [Fact]
    public void AShotTrailsDustOnlyWhileFastAndVanishesAfterFiveSeconds()
    {
        Fight(1, 2);
        Do("P1move1", "wait 0.42");
        Assert.True(Count("dust") > 0);
        BulletType1 shot = Find<BulletType1>();
        shot.Rb.velocity = new Vector2(0, 0);
        Do("wait 0.3");
        // The stopped bullet still exists 5.22 s after the press and is gone by 5.52 s.
        Assert.Equal(0, Spawned("dust", 4.5));
        Assert.NotNull(Named("bullet"));
        Do("wait 0.3");
        Assert.Null(Named("bullet"));
    }
}
