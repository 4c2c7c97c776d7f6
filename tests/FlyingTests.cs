/*
 * Checks flying in the first level with its enemy list emptied: the axes ramp the ship's speed
 * within its bounds and change its sprite, goo slows it, and Fire1 is held to a fire delay.
 */
using UnityEngine;
using Xunit;

/// <summary>Job 5: flying the ship.</summary>
public class FlyingTests : GameTest
{
    public FlyingTests()
    {
        PlayLevel(0);
        Scenes.Levels[0].LevelEnemyData.Clear();
        Host.RunFrames(1);
    }

    [Fact]
    public void TheAxesMoveTheShipRampingUpWithinItsBoundsAndItsSpriteFollows()
    {
        SpriteRenderer sprite = Ship().GetComponent<SpriteRenderer>();
        Assert.Equal("ShipLevel", sprite.sprite.name);
        Play.Run("axis Vertical 1");
        Seconds(0.25f);
        float first = Ship().transform.position.y - 1;
        Seconds(0.25f);
        // A steady ramp to 32 over one second covers 16 t squared: 1 unit in the first quarter
        // second and 3 in the second, three times as far.
        Assert.True(Ship().transform.position.y - 1 - first > 2 * first);
        Assert.Equal("ShipUp", sprite.sprite.name);
        Seconds(2);
        Assert.Equal(6.3f, Ship().transform.position.y);
        Play.Run("axis Vertical -1");
        Seconds(0.1f);
        Assert.Equal("ShipDown", sprite.sprite.name);
        Seconds(3);
        Assert.Equal(-4.3f, Ship().transform.position.y);
        Play.Run("axis Vertical 0");
        Play.Run("axis Horizontal 1");
        Seconds(3);
        // The ship's x stops 60% of 19.56 to the right of its start at -9.28, at about 2.46.
        Assert.Equal(-9.28f + 19.56f * 0.6f, Ship().transform.position.x, 0.01f);
        Play.Run("axis Horizontal -1");
        Seconds(3);
        Assert.Equal(-9.28f, Ship().transform.position.x, 0.01f);
        Assert.Equal("ShipLevel", sprite.sprite.name);
    }

    [Fact]
    public void TheShipRampsUpToThirtyTwoUnitsASecondOnEachAxis()
    {
        Play.Run("axis Vertical 1");
        Play.Run("axis Horizontal 1");
        Seconds(0.5f);
        // Half a second into a one-second ramp to 32 units a second, the ship has gone about 4 units.
        Assert.InRange(Ship().transform.position.y - 1, 4f, 4.2f);
        Assert.InRange(Ship().transform.position.x + 9.28f, 4f, 4.2f);
    }

    [Fact]
    public void AFullGooLoadSlowsTheShip()
    {
        Play.Run("axis Vertical 1");
        Seconds(0.5f);
        float clean = Ship().transform.position.y - 1;
        Play.Run("axis Vertical 0");
        for (int i = 0; i < 10; i++)
        {
            Drop("Goop", Ship().transform.position);
        }
        Host.RunFrames(2);
        // Ten goops fill the goo to 1, so each adds a tenth.
        Assert.Equal(1f, Goo(), 0.001f);
        float before = Ship().transform.position.y;
        Play.Run("axis Vertical 1");
        Seconds(0.5f);
        // With about 4 clean units, a full load leaves 0.2 to 0.8 here.
        Assert.InRange(Ship().transform.position.y - before, clean / 20, clean / 5);
    }

    [Fact]
    public void Fire1FiresNoFasterThanTheFireDelay()
    {
        Play.Run("axis Fire1 1");
        Seconds(2.5f);
        // If the first shot leaves at once, three in 2.5 seconds need a delay d with 2d at most
        // 2.5 and 3d above it, between about 0.84 and 1.25 seconds.
        Assert.Equal(3, All<Missile>().Length);
        Assert.Equal(3, Played(AudioManager.Instance.ShipShoot));
    }
}
