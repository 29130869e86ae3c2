/*
 * Checks background clouds and the short-lived effects of a shot clash: a cloud drifts right and
 * is gone a tenth of a second after being set at x 12.99, and the rebound, blood, chop and dust
 * all clear within 1.1 s.
 */
using UnityEngine;
using Xunit;
using static Play;

public class BackgroundTests
{
    [Fact]
    public void CloudsDriftRightAndEffectsClearThemselves()
    {
        Fight(1, 2);
        // Spawned over 8.1 s steps 486 empty frames; two distinct clouds appear in them.
        Assert.Equal(2, Spawned("cloud", 8.1));
        GameObject cloud = Named("cloud");
        float x = cloud.transform.position.x;
        Do("wait 1");
        Assert.True(cloud.transform.position.x > x);
        cloud.transform.position = new Vector3(12.99f, 3, 0);
        Do("wait 0.1");
        Assert.DoesNotContain(cloud, Engine.Objects);

        Do("+P1move1", "+P2move3", "-P1move1", "-P2move3", "wait 0.5");
        rebound fragment = Find<rebound>();
        Assert.Equal(250, fragment.GetComponent<spin>().rb.angularVelocity);
        Assert.NotEqual(new Vector2(0, 0), fragment.Rb.velocity);
        Assert.True(Count("blood") + Count("chop") + Count("dust") > 0);
        Do("wait 0.6");
        Assert.Equal(0, Count("rebound") + Count("blood") + Count("chop") + Count("dust"));
    }
}
