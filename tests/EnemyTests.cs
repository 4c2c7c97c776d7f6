/*
 * Checks each enemy type alone in the first level: Bitesy's charge and contact cost, where a
 * wave's up-and-down motion turns, Bugger's goop speed, and GloppyJoe's approach, spit and punch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 7: the enemies.</summary>
public class EnemyTests : GameTest
{
    [Fact]
    public void BitesyChargesOnceTheShipIsInLineAheadAndCostsTenHealth()
    {
        PlayLevel(0);
        EnemyData wave = OnlyWave(0, "Bitesy");
        Set<Bitesy>("Bitesy", "yMin", 4f);
        Set<Bitesy>("Bitesy", "yMax", 4f);
        Assert.True(Until(() => All<Bitesy>().Any(), 5));
        // Set once the first Bitesy exists so that no other comes, which Single below needs.
        wave.startDistance = 1000;
        Bitesy bitesy = All<Bitesy>().Single();
        // Leftward distance over one frame times 60 gives units a second at 60 frames a second;
        // for example 0.05 units a frame is 3.
        float Speed()
        {
            float x = bitesy.transform.position.x;
            Host.RunFrames(1);
            return (x - bitesy.transform.position.x) * 60;
        }
        float cruise = Speed();
        Assert.InRange(cruise, 2f, 6f);
        Assert.True(Until(() => Steer(4), 2));
        Host.RunFrames(1);
        Assert.Equal(cruise * 4, Speed(), 0.01f);
        Assert.True(Until(() => !bitesy, 3));
        Host.RunFrames(1);
        // 0.9 of full health: a Bitesy costs 0.1, the ten health of the test's name.
        Assert.Equal(0.9f, Health(), 0.001f);
    }

    [Theory]
    [InlineData("Bitesy")]
    [InlineData("Bugger")]
    [InlineData("GloppyJoe")]
    public void AnEnemysWaveTurnsOnlyAtTheEndOfItsSweep(string name)
    {
        PlayLevel(0);
        EnemyData wave = OnlyWave(0, name);
        wave.minUpDownTime = wave.maxUpDownTime = 1;
        // Out of the ship's line, so Bitesy does not charge; GloppyJoe's centre sits at the ship's height.
        Set<Bitesy>("Bitesy", "yMin", 3f);
        Set<GloppyJoe>("GloppyJoe", "yMin", 1f);
        Set<GloppyJoe>("GloppyJoe", "yMax", 1f);
        Assert.True(Until(() => All<Enemy>().Any(), 5));
        Transform enemy = All<Enemy>().Single().transform;
        // Its first frame takes it from where it was placed onto its wave.
        Host.RunFrames(1);
        float y = enemy.position.y, step = 0;
        int turns = 0;
        // Sixty frames make one second, as long as the up-down time of 1 set above; a turn counts
        // where a step's sign flips, so +0.05 then -0.05 counts one and a zero step counts none.
        for (int frame = 0; frame < 60; frame++)
        {
            Host.RunFrames(1);
            float next = enemy.position.y - y;
            turns += next * step < 0 ? 1 : 0;
            (y, step) = (enemy.position.y, next);
        }
        Assert.InRange(turns, 0, 1);
    }

    [Fact]
    public void BuggerDropsGoopThatFliesLeftFasterThanItself()
    {
        PlayLevel(0);
        OnlyWave(0, "Bugger").maxFireTime = 1;
        Assert.True(Until(() => All<Goop>().Any(), 6));
        Goop goop = All<Goop>().First();
        Bugger bugger = All<Bugger>().OrderBy(b => Vector3.Distance(b.transform.position, goop.transform.position)).First();
        Vector3 goopAt = goop.transform.position, buggerAt = bugger.transform.position;
        Host.RunFrames(6);
        float buggerSpeed = (buggerAt.x - bugger.transform.position.x) * 10;
        Assert.InRange(buggerSpeed, 2f, 6f);
        // Six frames are a tenth of a second, so times 10 gives units a second; a Bugger at 4
        // should leave goop moving at 6.
        Assert.Equal(buggerSpeed + 2, (goopAt.x - goop.transform.position.x) * 10, 0.01f);
    }

    [Fact]
    public void GloppyJoeClosesOnTheShipsHeightSpitsAndPunchesWithinOneUnit()
    {
        PlayLevel(0);
        EnemyData wave = OnlyWave(0, "GloppyJoe");
        wave.minFireTime = wave.maxFireTime = 1;
        wave.minXVelocity = wave.maxXVelocity = 6;
        Play.Run("axis Vertical 1");
        Assert.True(Until(() => All<GloppyJoe>().Any(), 5));
        wave.startDistance = 1000;
        GloppyJoe joe = All<GloppyJoe>().Single();
        Assert.True(Until(() => All<Goop>().Any(), 2));
        Vector3 last = joe.transform.position;
        // last keeps the position from the final frame before GloppyJoe was destroyed.
        Assert.True(Until(() => { last = joe ? joe.transform.position : last; return !joe; }, 12));
        Assert.True(Vector3.Distance(last, Ship().transform.position) <= 1);
        Host.RunFrames(1);
        // 0.95 of full health: GloppyJoe's attacks have cost 0.05 in all by now.
        Assert.Equal(0.95f, Health(), 0.001f);
    }
}
