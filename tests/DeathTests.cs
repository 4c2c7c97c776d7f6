/*
 * Checks dying: at zero health the enemies and boss are cleared, a life is lost and the ship
 * returns about seven seconds later at its old height, the level is set back to a multiple of 100,
 * and a death with no lives left loads the lose scene.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 9: death and lives.</summary>
public class DeathTests : GameTest
{
    /// <summary>Bitesies come fast along one line.</summary>
    private static void Bitesies(float y)
    {
        // With yMin and yMax both at y, every Bitesy flies at that one height, and the far end
        // distance keeps the wave going.
        OnlyWave(0, "Bitesy").endDistance = 1000;
        Scenes.Levels[0].minEnemySpawnTime = 0.1f;
        Scenes.Levels[0].maxEnemySpawnTime = 0.2f;
        Set<Bitesy>("Bitesy", "yMin", y);
        Set<Bitesy>("Bitesy", "yMax", y);
    }

    [Fact]
    public void AtZeroHealthEnemiesAndTheBossGoALifeGoesAndAfterSevenSecondsTheShipReturnsAtItsHeight()
    {
        ToBoss<Betzy>(1, () =>
        {
            Set<Betzy>("Betzy", "chargeDelay", 0f);
            Set<Spawner>("Betzy", "spawnChance", 1f);
        });
        Assert.True(Until(() => Steer(3), 2));
        Vector3 died = default;
        int enemies = 0;
        Assert.True(Until(() =>
        {
            // Recorded on each frame that the ship still exists, so died and enemies keep the last
            // frame before it went.
            if (Ship())
            {
                died = Ship().transform.position;
                enemies = All<Enemy>().Length;
            }
            return !Ship();
        }, 20));
        Assert.True(enemies > 0);
        Host.RunFrames(1);
        Assert.Empty(All<Enemy>());
        Assert.Empty(All<Boss>());
        Assert.Equal(2, Lives());
        Assert.Contains(All<SpriteRenderer>(), part => part.gameObject.name == "Explosion(Clone)" && part.transform.position.y == died.y);
        Seconds(6.9f);
        Assert.Null(Ship());
        Seconds(0.2f);
        Assert.Equal((-9.28f, died.y), ((float)Math.Round(Ship().transform.position.x, 2), Ship().transform.position.y));
    }

    [Fact]
    public void TheShipReturnsWithTheLevelSetBackToAMultipleOf100()
    {
        PlayLevel(0);
        Scenes.Levels[0].LevelLength = 1000;
        Scenes.Levels[0].DistancePerSecond = 100;
        Bitesies(1);
        Assert.True(Until(() => !Ship(), 10));
        Host.RunFrames(1);
        float died = Scenes.Progress.value * 1000;
        Assert.True(died > 100);
        Seconds(7.1f);
        Assert.NotNull(Ship());
        // In a 1000-unit level, a death at 347 should set progress back to 300, that is 0.3,
        // checked to one decimal place of distance.
        Assert.Equal(100 * Math.Floor(died / 100), Scenes.Progress.value * 1000, 1);
    }

    [Fact]
    public void DyingWithNoLifeLeftOpensTheLoseSceneAndANewGameStartsAfresh()
    {
        PlayLevel(0);
        Bitesies(1);
        for (int lives = 2; lives >= 0; lives--)
        {
            Assert.True(Until(() => !Ship(), 10));
            Host.RunFrames(1);
            Assert.Equal(lives, Lives());
            // The ship returns even with no lives left; only the death after that opens LoseScene.
            Assert.True(Until(() => Ship(), 8));
        }
        Assert.True(Until(() => SceneName() == "LoseScene", 10));
        Play.Run("click Menu");
        Host.RunFrames(2);
        Play.Run("click Play");
        Seconds(3);
        Assert.Equal("GameScene", SceneName());
        Assert.Equal(3, Lives());
        Assert.True(Scenes.Progress.value > 0);
    }
}
