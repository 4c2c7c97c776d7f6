/*
 * Checks missiles: each destroys the enemy or goop it hits along with itself, GoopKing takes hits
 * only after its entry, dies on the twentieth counted hit, and its death brings in level 2's
 * music.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 6: shooting.</summary>
public class ShootingTests : GameTest
{
    [Fact]
    public void AMissileDestroysTheEnemyItHitsAndItself()
    {
        PlayLevel(0);
        OnlyWave(0, "Bitesy");
        Set<Bitesy>("Bitesy", "yMin", 1f);
        Set<Bitesy>("Bitesy", "yMax", 1f);
        Assert.True(Until(() => All<Bitesy>().Any(), 5));
        Bitesy bitesy = All<Bitesy>().First();
        Play.Run("axis Fire1 1");
        Missile[] flying = All<Missile>();
        // The missiles are listed before each frame, so the one that hits Bitesy is still in the
        // list after it is destroyed.
        while (bitesy && bitesy.transform.position.x > -9)
        {
            flying = All<Missile>();
            Host.RunFrames(1);
        }
        Assert.False(bitesy);
        // Exactly one of those missiles was destroyed, so one hit was enough.
        Assert.Single(flying, missile => !missile);
        Assert.Equal(1, Played(AudioManager.Instance.MinionDeath));
        // Health stays full, so Bitesy never reached the ship.
        Assert.Equal(1f, Health());
    }

    [Fact]
    public void AMissileDestroysEnemyGoop()
    {
        PlayLevel(0);
        Scenes.Levels[0].LevelEnemyData.Clear();
        Host.RunFrames(1);
        GameObject goop = Drop("Goop", new Vector3(0, 1));
        Play.Run("axis Fire1 1");
        Host.RunFrames(1);
        // Fire1 is held for one frame only.
        Play.Run("axis Fire1 0");
        Assert.True(Until(() => !goop, 3));
        Assert.Empty(All<Missile>());
        Assert.Equal(1, Played(AudioManager.Instance.GoopHit));
        // A missile that destroys goop plays GoopHit but adds no goo.
        Assert.Equal(0f, Goo());
    }

    [Fact]
    public void GoopKingLosesOneHealthAHitOnceOnThePlayfieldAndItsDeathStartsTheNextLevel()
    {
        GoopKing king = ToBoss<GoopKing>(0);
        Drop("Missile", king.transform.position);
        // The first missile lands during the boss's entry and is not counted; the 19 below are.
        Seconds(2.5f);
        for (int i = 0; i < 19; i++)
        {
            Drop("Missile", king.transform.position);
        }
        Host.RunFrames(1);
        // Nineteen hit sounds and no missiles left: each missile is destroyed on its hit.
        Assert.Equal(19, Played(AudioManager.Instance.EnemyHit));
        Assert.Empty(All<Missile>());
        Drop("Missile", king.transform.position);
        Host.RunFrames(1);
        // The twentieth counted hit destroys the boss.
        Assert.False(king);
        Assert.Equal(1, Played(AudioManager.Instance.BossDeath));
        Assert.Contains(All<SpriteRenderer>(), part => part.gameObject.name == "Explosion(Clone)");
        Host.RunFrames(1);
        Assert.Equal("Level2Music", Music().clip.name);
    }
}
