using UnityEngine;

public static class CameraExtensions {
    /// <summary>
    /// Box centered on the camera covering its full orthographic view.
    /// </summary>
    public static Bounds Bounds(this Camera cam) {
        return new Bounds(cam.transform.position, Dimensions(cam));
    }

    /// <summary>Returns the dimensions of the orthographic camera in 2D</summary>
    public static Vector2 Dimensions(this Camera cam) {
        float h = cam.Height();
        return new Vector2(h * cam.aspect, h);
    }

    /// <summary>Returns half the dimensions of the orthographic camera in 2D</summary>
    public static Vector2 HalfDimensions(this Camera cam) {
        float h = cam.orthographicSize;
        return new Vector2(h * cam.aspect, h);
    }

    /// <summary>
    /// Full view height is twice orthographicSize, which is half the height.
    /// </summary>
    public static float Height(this Camera cam) {
        return cam.orthographicSize * 2;
    }
}
