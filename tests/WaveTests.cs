/*
 * Checks that a wave spawns its enemy only when the level position falls inside that wave's range.
 */
using System.Linq;
using Xunit;

/// <summary>Job 4: enemy waves.</summary>
public class WaveTests : GameTest
{
    [Fact]
    public void TheEnemyWhoseRangeHoldsThePositionSpawnsInsideItsStartRange()
    {
        PlayLevel(0);
        // The first wave of level 0 must be Bitesy's; its x start is narrowed to 8 to 9.
        EnemyData bitesy = Scenes.Levels[0].LevelEnemyData[0];
        bitesy.xStartMin = 8;
        bitesy.xStartMax = 9;
        Assert.True(Until(() => All<Enemy>().Any(), 5));
        Enemy enemy = All<Enemy>().Single();
        Assert.IsType<Bitesy>(enemy);
        Assert.InRange(enemy.transform.position.x, 8f, 9f);
        Assert.InRange(enemy.transform.position.y, -4.3f, 6.3f);
    }

    [Fact]
    public void NothingSpawnsWhenNoRangeHoldsThePosition()
    {
        PlayLevel(0);
        // With every wave starting at 60, nothing spawns for seven seconds, then an enemy appears
        // within three more.
        Scenes.Levels[0].LevelEnemyData.ForEach(wave => wave.startDistance = 60);
        Seconds(7);
        Assert.Empty(All<Enemy>());
        Assert.True(Until(() => All<Enemy>().Any(), 3));
    }
}
