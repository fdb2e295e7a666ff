/*
 * Drives a walking pedestrian through its NavMeshAgent and Animator, and freezes both while
 * paused.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(Animator))]
public class PedestrianBehavior : MonoBehaviour, IPausable
{
    [SerializeField]
    private GameObject debugSphere;

    NavMeshAgentPauser agentPauser;
    bool paused;

    public void Pause()
    {
        // agentPauser goes by ref so the helper can store the agent's state in this field, which
        // Unpause later hands back.
        NavMeshAgentPauser.Pause(ref agentPauser, GetComponent<NavMeshAgent>());
        GetComponent<Animator>().enabled = false;
        paused = true;
    }

    public void Unpause()
    {
        agentPauser.Unpause(GetComponent<NavMeshAgent>());
        GetComponent<Animator>().enabled = true;
        paused = false;
    }

    public void Init()
    {
        GetComponent<Animator>().SetFloat("Speed_f", 1.0f);
        GetComponent<Animator>().Play("Walk");
        // Each pedestrian gets its own speed, drawn between 2 and 4.
        GetComponent<NavMeshAgent>().speed = Random.Range(2.0f, 4.0f);
    }

    public void Warp(Vector3 pos)
    {
        GetComponent<NavMeshAgent>().Warp(pos);
        // Speed_f is set back to 1 after a warp or a new destination, which keeps the walk
        // animation driven.
        GetComponent<Animator>().SetFloat("Speed_f", 1.0f);
    }

    public void SetDestination(Vector3 pos)
    {
        GetComponent<NavMeshAgent>().SetDestination(pos);
        GetComponent<Animator>().SetFloat("Speed_f", 1.0f);
    }

    void Update()
    {
    }

    void OnAnimatorMove()
    {
    }
}
