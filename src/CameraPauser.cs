/*
 * Pauses the camera by disabling its CameraBehavior, which also disables that component's input
 * maps.
 */
using UnityEngine;

public class CameraPauser : PausableBehavior
{
    public override void Pause()
    {
        GetComponent<CameraBehavior>().enabled = false;
    }

    public override void Unpause()
    {
        GetComponent<CameraBehavior>().enabled = true;
    }
}
