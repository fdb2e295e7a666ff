/*
 * Passes Pause and Unpause on to the ground vehicle and attack helicopter controllers on this
 * object, in that order.
 */
using UnityEngine;

public class VehicleControllerPauser : PausableBehavior
{
    public override void Pause()
    {
        GetComponent<GroundVehicleController>().Pause();
        GetComponent<AttackHeliController>().Pause();
    }

    public override void Unpause()
    {
        GetComponent<GroundVehicleController>().Unpause();
        GetComponent<AttackHeliController>().Unpause();
    }
}
