/*
 * Checks how goop sticks to the ship and fills the goo bar, how ramming a Bugger adds goo and
 * costs health, and how a GoopBGone pickup clears goo. Each test plays level 0 and trims its
 * waves, so only the dropped or chosen objects act on the ship.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 8: goo.</summary>
public class GooTests : GameTest
{
    [Fact]
    public void GoopThatHitsTheShipSticksAndWithNoFreeSpotItGoes()
    {
        PlayLevel(0);
        Scenes.Levels[0].LevelEnemyData.Clear();
        Host.RunFrames(1);
        GameObject first = Drop("Goop", Ship().transform.position + new Vector3(1, 0));
        Assert.True(Until(() => Goo() > 0, 1));
        // One blob fills 0.1 of the bar, so ten blobs fill it; the nine drops below take the
        // remaining spots.
        Assert.Equal(0.1f, Goo(), 0.001f);
        // The blob is reparented two levels below the ship, onto a spot on it, and its own Goop
        // component is turned off.
        Assert.Same(Ship().transform, first.transform.parent.parent);
        Assert.False(first.GetComponent<Goop>().enabled);
        Assert.Equal(1, Played(AudioManager.Instance.GoopHit));
        for (int i = 0; i < 9; i++)
        {
            Drop("Goop", Ship().transform.position);
        }
        // With every spot taken, this eleventh blob must be destroyed within a second instead of
        // sticking, and the bar stays full.
        GameObject extra = Drop("Goop", Ship().transform.position + new Vector3(1, 0));
        Seconds(1);
        Assert.False(extra);
        Assert.Equal(1f, Goo(), 0.001f);
    }

    [Fact]
    public void RammingABuggerAddsTenGooWithOneSoundAndCostsTwoHealth()
    {
        PlayLevel(0);
        EnemyData wave = OnlyWave(0, "Bugger");
        // Fire times of 100 keep the Bugger from shooting, so all goo and damage come from the ram
        // itself.
        wave.minFireTime = wave.maxFireTime = 100;
        wave.xStartMin = 0;
        wave.xStartMax = 1;
        Set<Bugger>("Bugger", "yMin", 1f);
        Set<Bugger>("Bugger", "yMax", 1f);
        Assert.True(Until(() => All<Bugger>().Any(), 5));
        // Pushing the wave's start far ahead after the first spawn stops more Buggers, so exactly
        // one ram is measured.
        wave.startDistance = 1000;
        Assert.True(Until(() => Goo() > 0, 6));
        Assert.Equal(1f, Goo(), 0.001f);
        // A single ram fills the bar and takes health from 1 to 0.98.
        Assert.Equal(0.98f, Health(), 0.001f);
        Assert.Equal(1, Played(AudioManager.Instance.GoopHit));
    }

    [Fact]
    public void AGoopBGoneSpawnsOnceAtItsLevelPositionAndClearsHalf()
    {
        PlayLevel(0);
        Scenes.Levels[0].LevelEnemyData.Clear();
        Host.RunFrames(1);
        for (int i = 0; i < 4; i++)
        {
            Drop("Goop", Ship().transform.position);
        }
        // Four blobs give 0.4 goo; the pickup is expected once, at about half the level's
        // progress.
        Assert.True(Until(() => All<GoopBGone>().Any(), 8));
        Assert.InRange(Scenes.Progress.value, 0.5f, 0.52f);
        Assert.Equal(0.4f, Goo(), 0.001f);
        GoopBGone pickup = All<GoopBGone>().Single();
        // Steer holds the Vertical axis toward the pickup each frame until the ship is level with
        // it and the pickup is gone.
        Assert.True(Until(() => Steer(pickup.transform.position.y) && !pickup, 6));
        Host.RunFrames(1);
        Assert.Equal(0.2f, Goo(), 0.001f);
        // Three more seconds with no second pickup shows it spawns only once.
        Seconds(3);
        Assert.Empty(All<GoopBGone>());
    }
}
