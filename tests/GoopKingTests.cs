/*
 * Drives level 0 to its GoopKing boss with one attack's chance set to 1, so the arms' fling or the
 * eye's laser starts on its first roll, and checks what that attack produces.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 11: GoopKing's arms and eye.</summary>
public class GoopKingTests : GameTest
{
    [Fact]
    public void TheArmsFlingElevenGoopBlobsTowardTheShip()
    {
        ToBoss<GoopKing>(0, () => Set<GoopKingArms>("GoopKing", "flingChance", 1f));
        Assert.True(Until(() => All<GoopKingGoop>().Any(), 6));
        GoopKingGoop[] blobs = All<GoopKingGoop>();
        // All eleven blobs exist in the frame the first one appears.
        Assert.Equal(11, blobs.Length);
        float[] x = blobs.Select(blob => blob.transform.position.x).ToArray();
        Host.RunFrames(1);
        // One frame later every blob must lie more than 0.1 left of the first blob's recorded x.
        Assert.All(blobs, blob => Assert.True(blob.transform.position.x < x[0] - 0.1f));
        Assert.True(Until(() => Goo() > 0, 3));
    }

    [Fact]
    public void TheEyeChargesThenFiresTheLaserWithItsSounds()
    {
        ToBoss<GoopKing>(0, () => Set<GoopKingEye>("GoopKing", "attackChance", 1f));
        AudioManager audio = AudioManager.Instance;
        Assert.True(Until(() => Played(audio.BossLaserCharge) > 0, 8));
        int frames = 0;
        // frames++ < 0 is always false, so it only counts the frames checked until the laser sound
        // plays.
        Assert.True(Until(() => Played(audio.BossLaser) > 0 || frames++ < 0, 2));
        // 59 to 61 frames is about one second of charge at 60 frames per second.
        Assert.InRange(frames, 59, 61);
        Assert.Equal(1, Played(audio.BossLaserCharge));
        Assert.Single(All<Transform>(), part => part.gameObject.name == "Laser(Clone)");
    }
}
