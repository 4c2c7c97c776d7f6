/*
 * Checks that the start rejects a bad command value or level argument with one line of text
 * instead of an exception.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The start's input: a mistyped command or level gets one line, and no stack trace.</summary>
public class StartTests : GameTest
{
    private const string CommandList = "commands: frames N | axis NAME VALUE | click Play|Menu|Exit | slider music|sound VALUE";

    [Fact]
    public void AMistypedNumberGetsTheCommandListAndTheGameGoesOn()
    {
        // Each non-numeric value returns the command list; the later "frames 1" still reports the
        // scene, so the game kept running.
        Assert.Equal(CommandList, Play.Run("frames x"));
        Assert.Equal(CommandList, Play.Run("axis Fire1 x"));
        Assert.Equal(CommandList, Play.Run("slider music x"));
        Assert.StartsWith("TitleScene", Play.Run("frames 1"));
    }

    [Theory]
    [InlineData("5")]
    [InlineData("x")]
    public void ALevelTheStartDoesNotBuildSaysWhichLevelsThereAreAndOpensNothing(string level)
    {
        // Resetting drops the title scene opened by the constructor, so SceneName is empty unless
        // the entry point opens a scene.
        Host.Reset();
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            // Calls the program's entry point with the value as its only argument, as if typed on
            // the command line.
            typeof(Play).Assembly.EntryPoint.Invoke(null, new object[] { new[] { level } });
        }
        finally
        {
            // Restoring in finally keeps the console redirected for no other test, even if the
            // call throws.
            Console.SetOut(console);
        }
        Assert.Equal("levels: 0 to 2" + Environment.NewLine, output.ToString());
        Assert.Equal("", SceneName());
    }
}
