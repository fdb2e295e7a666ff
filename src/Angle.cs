/*
 * Degree helpers: the signed shortest turn between two angles, and a yaw shifted back by 180 when
 * its remainder reaches 180.
 */
using UnityEngine;

public class Angle {
    public static float SmallestDelta(float angle1, float angle2) {
        // From 350 to 10: -340 % 360 gives -340, which is at most -180, so adding 360 returns 20.
        float delta = (angle2 - angle1) % 360;
        if (delta > 180.0f) {
            return delta - 360;
        } else if (delta <= -180.0f) {
            return delta + 360;
        } else {
            return delta;
        }
    }

    public static float TopOrientedY(Vector3 eulerAngles) {
        Debug.Log(eulerAngles);
        if (Mathf.Abs(eulerAngles.y % 360) >= 180) {
            return eulerAngles.y - 180;
        } else {
            return eulerAngles.y;
        }
    }
}
