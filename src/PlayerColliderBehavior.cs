/*
 * Exposes read-only references to the player's behavior, cargo, boost, grounded checker and
 * helicopter transform, so holders of this one component can reach the others.
 */
using UnityEngine;

public class PlayerColliderBehavior : MonoBehaviour
{
    [SerializeField]
    private PlayerBehavior playerBehavior;
    [SerializeField]
    private PlayerCargo playerCargo;
    [SerializeField]
    private PlayerBoostBehavior playerBoost;
    [SerializeField]
    private GroundedChecker groundedChecker;
    [SerializeField]
    private Transform heli;

    public PlayerBehavior PlayerBehavior { get => playerBehavior; }
    public PlayerCargo PlayerCargo { get => playerCargo; }
    public PlayerBoostBehavior PlayerBoost { get => playerBoost; }
    public GroundedChecker GroundedChecker { get => groundedChecker; }
    public Transform Heli { get => heli; }
}
