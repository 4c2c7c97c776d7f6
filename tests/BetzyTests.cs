/*
 * Brings the game to the Betzy fight with Betzy's charge delay, its charge chance and the
 * spawners' spawn chance set before it starts, then checks the minions, hits on a spawner, contact
 * on entry and the charge.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 12: Betzy and its spawners.</summary>
public class BetzyTests : GameTest
{
    /// <summary>
    /// Charge chance is fixed at 1, so the delay alone decides when Betzy charges; tests pass 1000
    /// where Betzy should stay at rest.
    /// </summary>
    private static Betzy MeetBetzy(float chargeDelay, float spawnChance)
    {
        return ToBoss<Betzy>(1, () =>
        {
            Set<Betzy>("Betzy", "chargeDelay", chargeDelay);
            Set<Betzy>("Betzy", "chargeChance", 1f);
            Set<Spawner>("Betzy", "spawnChance", spawnChance);
        });
    }

    [Fact]
    public void SpawnersReleaseSpecialBitesyThatFliesLeft()
    {
        MeetBetzy(1000, 0.6f);
        Play.Run("axis Vertical 1");
        Assert.True(Until(() => All<SpecialBitesy>().Any(), 15));
        SpecialBitesy minion = All<SpecialBitesy>().First();
        float x = minion.transform.position.x;
        Seconds(0.5f);
        // More than 1.9 units in half a second is a leftward speed above 3.8 units a second.
        Assert.True(minion.transform.position.x < x - 1.9f);
    }

    [Fact]
    public void ASpawnerHitThreeTimesByMissilesGoes()
    {
        MeetBetzy(1000, 0);
        Seconds(3);
        Spawner spawner = All<Spawner>().First();
        for (int hit = 1; hit <= 3; hit++)
        {
            Drop("Missile", spawner.transform.position + new Vector3(-0.5f, 0));
            Seconds(0.5f);
            Assert.True(spawner);
            Assert.Equal(hit, Played(AudioManager.Instance.EnemyHit));
        }
        // Each missile counts once in the hit sound; after the third, the spawner must be
        // destroyed and exactly one spawner must remain.
        Seconds(1.6f);
        Assert.False(spawner);
        Assert.Single(All<Spawner>());
    }

    [Fact]
    public void TouchingBetzyAsItEntersCostsHealthAndTheEntryGoesOn()
    {
        Betzy betzy = MeetBetzy(1000, 0);
        // Where the ship can reach on a narrower screen: in Betzy's way in.
        Ship().transform.position = new Vector3(9, 1);
        Assert.True(Until(() => Health() < 1, 2));
        Seconds(0.1f);
        Assert.True(betzy.transform.position.x > 9);
        Seconds(3);
        Assert.Equal(6.28f, betzy.transform.position.x, 0.01f);
        // 0.8 of full health: contact while Betzy entered cost 0.2 in all, twice a Bitesy's 0.1.
        Assert.Equal(0.8f, Health(), 0.001f);
    }

    [Fact]
    public void BetzyEntersThenChargesWhereTheShipWasAndReturns()
    {
        Betzy betzy = MeetBetzy(1, 0);
        Seconds(3.5f);
        float resting = betzy.transform.position.x;
        Assert.InRange(resting, 6f, 6.5f);
        float ship = All<Player>().Single().transform.position.x;
        Assert.True(Until(() => betzy.transform.position.x < ship + 2.1f, 5));
        Assert.True(Until(() => betzy.transform.position.x == resting, 2));
        Assert.Equal(0.8f, Health(), 0.001f);
    }
}
