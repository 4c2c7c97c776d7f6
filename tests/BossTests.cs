/*
 * Checks the boss stage: at the level length the boss music plays, progress fills and the first
 * boss enters while spawns stop, and killing the last boss returns the game to the first level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 10: boss fights.</summary>
public class BossTests : GameTest
{
    [Fact]
    public void AtTheLevelLengthTheBossMusicPlaysTheBossEntersAndProgressAndSpawnsStop()
    {
        PlayLevel(0);
        Scenes.Levels[0].LevelLength = 45;
        Scenes.Levels[0].minEnemySpawnTime = 0.2f;
        Scenes.Levels[0].maxEnemySpawnTime = 0.3f;
        Assert.True(Until(() => All<GoopKing>().Any(), 7));
        Assert.Equal("Level1BossMusic", Music().clip.name);
        Assert.Equal(1f, Scenes.Progress.value);
        Enemy[] before = All<Enemy>();
        GoopKing king = All<GoopKing>().Single();
        Host.RunFrames(1);
        Assert.InRange(king.transform.position.x, 11.6f, 11.8f);
        Seconds(3);
        Assert.Equal(7.78f, king.transform.position.x, 0.01f);
        // Every enemy still present was already there when the boss arrived, so no new spawn came
        // in these three seconds.
        Assert.All(All<Enemy>(), enemy => Assert.Contains(enemy, before));
        Assert.Empty(All<GoopBGone>());
    }

    [Fact]
    public void KillingTheLastBossStartsTheFirstLevelAgain()
    {
        TrashTalk boss = ToBoss<TrashTalk>(2);
        for (int i = 0; i < 50; i++)
        {
            Drop("Missile", boss.transform.position);
        }
        Host.RunFrames(1);
        Assert.False(boss);
        Host.RunFrames(1);
        Assert.Equal("Level1Music", Music().clip.name);
        // Progress back at 0 with the first level's music shows the first level restarted; a short
        // length then brings its boss back.
        Assert.Equal(0f, Scenes.Progress.value);
        Scenes.Levels[0].LevelLength = 10;
        Assert.True(Until(() => All<GoopKing>().Any(), 4));
    }
}
