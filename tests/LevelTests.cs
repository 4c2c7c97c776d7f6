/*
 * Checks the scrolling level: the progress slider holds at 0 through the opening transition and
 * then rises steadily, and background tiles wrap from the left back to the right with a sprite
 * from the level's current list.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 3: the scrolling level.</summary>
public class LevelTests : GameTest
{
    [Fact]
    public void AfterTheTransitionTheLevelPositionRisesAndTheProgressSliderFollows()
    {
        PlayLevel(0);
        Seconds(1.9f);
        Assert.Equal(0f, Scenes.Progress.value);
        // At 3 seconds progress is 0.05 to 0.15, and the next second adds about the same again.
        Seconds(1.1f);
        float progress = Scenes.Progress.value;
        Assert.InRange(progress, 0.05f, 0.15f);
        Seconds(1);
        Assert.InRange(Scenes.Progress.value, progress + 0.05f, progress + 0.15f);
    }

    [Fact]
    public void TilesCoverTheViewAndComeBackAtTheRightWithASpriteOfTheLevel()
    {
        PlayLevel(0);
        Host.RunFrames(1);
        SpriteRenderer[] tiles = All<SpriteRenderer>().Where(tile => tile.gameObject.name == "Tile(Clone)").ToArray();
        Assert.Equal(5, tiles.Length);
        Assert.All(tiles, tile => Assert.Contains(tile.sprite, Scenes.Levels[0].BackgroundTiles));
        SpriteRenderer leftmost = tiles.OrderBy(tile => tile.transform.position.x).First();
        // Replacing the sprite list means the next tile to wrap must take "Fresh", which marks
        // exactly the wrapped tile.
        Scenes.Levels[0].BackgroundTiles = new[] { new Sprite("Fresh") };
        Seconds(0.5f);
        // Within half a second the leftmost tile has been moved to x 19 to 25.
        Assert.InRange(leftmost.transform.position.x, 19f, 25f);
        Assert.Equal("Fresh", leftmost.sprite.name);
        Assert.Single(tiles, tile => tile.sprite.name == "Fresh");
        // Every point from -10 to 10, at half-unit steps, lies within 5 of some tile's centre, so
        // the five tiles leave no gap across the view.
        for (float x = -10; x <= 10; x += 0.5f)
        {
            Assert.Contains(tiles, tile => System.Math.Abs(tile.transform.position.x - x) <= 5);
        }
    }
}
