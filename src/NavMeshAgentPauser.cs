/*
 * Pauses a NavMeshAgent by saving its velocity, zeroing it and stopping the agent. Unpause
 * restores the saved velocity and resumes the agent.
 */
using UnityEngine;
using UnityEngine.AI;

public struct NavMeshAgentPauser
{
    private Vector3 velocity;

    public static void Pause(ref NavMeshAgentPauser pauser, NavMeshAgent agent)
    {
        // Writes the returned struct, which holds the saved velocity, back into the caller's
        // variable.
        pauser = pauser.Pause(agent);
    }

    public NavMeshAgentPauser Pause(NavMeshAgent agent)
    {
        velocity = agent.velocity;
        agent.velocity = Vector3.zero;
        agent.isStopped = true;
        return this;
    }

    public void Unpause(NavMeshAgent agent)
    {
        agent.velocity = velocity;
        agent.isStopped = false;
    }
}
