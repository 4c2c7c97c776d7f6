/*
 * Switches the main camera to perspective, captures standard error, and checks that both bounds
 * calls give (0, 1) and that the error is written.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The error path that CameraExtensions checks.</summary>
public class CameraTests : GameTest
{
    [Fact]
    public void ACameraThatIsNotOrthographicGivesZeroExtentsAndLogsAnError()
    {
        Camera camera = Camera.main;
        camera.orthographic = false;
        TextWriter console = Console.Error;
        StringWriter errors = new StringWriter();
        Console.SetError(errors);
        try
        {
            Assert.Equal(new Vector2(0, 1), camera.BoundsMin());
            Assert.Equal(new Vector2(0, 1), camera.BoundsMax());
        }
        finally
        {
            // Restored in finally so a failing assert does not leave later tests writing into the
            // captured buffer.
            Console.SetError(console);
        }
        Assert.Contains("Camera is not orthographic!", errors.ToString());
    }
}
