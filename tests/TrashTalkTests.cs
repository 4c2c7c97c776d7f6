/*
 * Drives level 2 to its TrashTalk boss and checks that it enters from the right to x 7.78, throws
 * a SpecialGloppyJoe that moves left, and follows the ship's height.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 13: TrashTalk.</summary>
public class TrashTalkTests : GameTest
{
    [Fact]
    public void TrashTalkEntersThenThrowsASpecialGloppyJoeThatMovesTowardTheShip()
    {
        TrashTalk boss = ToBoss<TrashTalk>(2);
        Host.RunFrames(1);
        // The boss starts right of x 11.7 before entering.
        Assert.True(boss.transform.position.x > 11.7f);
        Seconds(5);
        Assert.Equal(7.78f, boss.transform.position.x, 0.01f);
        Assert.True(Until(() => All<SpecialGloppyJoe>().Any(), 10));
        SpecialGloppyJoe minion = All<SpecialGloppyJoe>().Single();
        float x = minion.transform.position.x;
        Seconds(3);
        // The thrown minion travels more than one unit left in three seconds.
        Assert.True(minion.transform.position.x < x - 1);
    }

    [Fact]
    public void TrashTalkFollowsTheShipsHeight()
    {
        TrashTalk boss = ToBoss<TrashTalk>(2);
        Seconds(5);
        Play.Run("axis Vertical 1");
        Seconds(3);
        // Holding up for three seconds brings the boss to y 4.5; holding down brings it to -2.5.
        Assert.Equal(4.5f, boss.transform.position.y, 0.01f);
        Play.Run("axis Vertical -1");
        Seconds(3);
        Assert.Equal(-2.5f, boss.transform.position.y, 0.01f);
    }
}
