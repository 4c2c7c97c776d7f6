/*
 * Computes the world-space view rectangle of an orthographic camera, centred on the camera's
 * position.
 */
using UnityEngine;

public static class CameraExtensions
{
    public static Vector2 BoundsMin(this Camera camera)
    {
        return (Vector2)camera.transform.position - camera.Extents();
    }

    public static Vector2 BoundsMax(this Camera camera)
    {
        return (Vector2)camera.transform.position + camera.Extents();
    }

    /// <summary>
    /// Half height is orthographicSize, and half width is that times the screen aspect: size 5 at
    /// 1920x1080 gives about (8.89, 5). Non-orthographic cameras log an error and get zero.
    /// </summary>
    public static Vector2 Extents(this Camera camera)
    {
        if (camera.orthographic)
            return new Vector2(camera.orthographicSize * Screen.width / Screen.height,
                camera.orthographicSize);
        else
        {
            Debug.LogError("Camera is not orthographic!", camera);
            return default;
        }
    }
}
