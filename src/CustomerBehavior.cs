/*
 * Drives one waiting customer: the root object holds a pickup trigger, and a separate actor child
 * carries the animated model that moves. When the player's collider stays in the root trigger and
 * its cargo has space, the helicopter becomes the target, and each FixedUpdate runs the actor
 * toward it. Losing the player sends the actor back to its origin. A trigger under the actor
 * raises AttemptingBoard, another component calls Board, and JobComplete or JobFailed later
 * returns the actor to the root position with a new mesh.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomerBehavior : MonoBehaviour
{
    [SerializeField]
    private float speed = 1;
    [SerializeField]
    private CustomerActorBehavior actor;
    [SerializeField]
    private SkybeamBehavior skybeam;
    [SerializeField]
    private SkinnedMeshRenderer meshRenderer;

    static private string[] meshNames = {
        "Character_BusinessMan_Shirt",
        "Character_BusinessMan_Suit",
        "Character_BusinessWoman",
        "Character_Female_Coat",
        "Character_Female_Jacket",
        "Character_Male_Hoodie",
        "Character_Male_Jacket"
    };

    private CharacterFactory characterFactory;

    /// <summary>
    /// Helicopter transform the actor runs toward; null means the actor walks back to origin and a
    /// new player may claim it.
    /// </summary>
    public Transform target;
    private Vector3 origin;
    public Vector3 Destination;

    private GameObject mesh;
    public GameObject Mesh
    {
        get
        {
            return mesh;
        }
    }

    private Animator anim;

    public delegate void CustomerServedDel(CustomerBehavior customer);
    public event CustomerServedDel CustomerServed;

    public event CustomerServedDel PickedUp;

    public delegate void CustomerBoardingDel(CustomerBehavior customer, Transform taxi);
    public event CustomerBoardingDel AttemptingBoard;

    /// <summary>
    /// Ends a delivered trip: drops the target, notifies CustomerServed subscribers, moves the
    /// actor straight onto the root so it does not walk there, and gives it a fresh mesh.
    /// </summary>
    public void JobComplete()
    {
        target = null;
        CustomerServed(this);
        actor.transform.position = transform.position;
        origin = transform.position;
        swapToRandomMesh();
    }

    public void JobFailed()
    {
        target = null;
        actor.transform.position = transform.position;
        origin = transform.position;
        swapToRandomMesh();
    }

    /// <summary>
    /// Raises PickedUp before hiding the whole customer, which also stops its FixedUpdate and
    /// triggers until it is reactivated.
    /// </summary>
    public void Board()
    {
        if (PickedUp != null)
        {
            PickedUp(this);
        }
        gameObject.SetActive(false);
    }

    public void Restart(Color c)
    {
        skybeam.SetColor(c);
    }

    /// <summary>
    /// Must run before Start, which picks the first mesh through this factory; CustomerFactory
    /// calls it right after Instantiate.
    /// </summary>
    public void Init(CharacterFactory characterFactory)
    {
        this.characterFactory = characterFactory;
    }

    // Start is called before the first frame update
    void Start()
    {
        activateRandomMesh();
        origin = actor.transform.position;
        // The trigger lives on a child of the actor, so boarding follows contact with the moving
        // model rather than with the pickup area.
        actor.transform.GetComponentInChildren<CustomerActorTriggerBehavior>().Collide += onActorCollide;
        anim = actor.GetComponent<Animator>();
        anim.Play("Idle");
    }

    float animDelay = 4;
    void FixedUpdate()
    {
        if (target != null)
        {
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Run"))
            {
                anim.Play("Run");
            }
            moveToward(target.position);

        } else
        {
            moveToward(origin);
        }

        // A normalizedTime above 1 means the current clip has played through at least once; the
        // delay counts down only then, and never during a transition.
        if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && !anim.IsInTransition(0))
        {
            animDelay -= Time.deltaTime;
            if (animDelay < 0)
            {
                animDelay = 4;
                animateIdle();
            }
        }
    }

    void swapToRandomMesh()
    {
        activateRandomMesh();
    }

    void activateRandomMesh()
    {
        characterFactory.SetNextMesh(actor.gameObject);
    }

    bool AnimatorIsPlaying()
    {
        return anim.GetCurrentAnimatorStateInfo(0).length > anim.GetCurrentAnimatorStateInfo(0).normalizedTime;
    }

    void animateIdle()
    {
        List<string> ids = new List<string>();
        ids.Add("Idle_CheckWatch");
        ids.Add("Idle_Smoking");
        ids.Add("Salute");
        ids.Add("Idle_WipeMouth");
        int i = Random.Range(0, ids.Count);
        anim.Play(ids[i], -1, 0);
    }

    /// <summary>
    /// Fires AttemptingBoard only when the touching collider belongs to the helicopter this
    /// customer is already running to; the helicopter's parent is passed on as the taxi.
    /// </summary>
    void onActorCollide(Collider coll)
    {
        Transform player = getPlayerTransform(coll);
        if (target != null && target == player)
        {
            if (AttemptingBoard != null)
            {
                AttemptingBoard(this, target.parent);
            }
        }
    }

    /// <summary>
    /// Claims a helicopter only while no target is set and only if its cargo has room, so a full
    /// taxi is ignored and an existing target is kept.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (target == null)
        {
            PlayerColliderBehavior pcb = getPlayerCollider(other);
            if (pcb != null)
            {
                if (pcb.PlayerCargo.HasSpace())
                {
                    target = pcb.Heli;
                }
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (getPlayerTransform(other) == target)
        {
            target = null;
        }
    }

    Transform getPlayerTransform(Collider collider)
    {
        PlayerColliderBehavior pcb = getPlayerCollider(collider);
        if (pcb != null)
        {
            return pcb.Heli;
        }
        return null;
    }

    PlayerColliderBehavior getPlayerCollider(Collider collider)
    {
        return collider.GetComponent<PlayerColliderBehavior>();
    }

    /// <summary>
    /// Moves the actor at most speed times the time step, for example 0.02 m at speed 1 and a 0.02
    /// s step; the point's height is replaced by the actor's own, so the actor never climbs or
    /// sinks.
    /// </summary>
    void moveToward(Vector3 vec)
    {
        float stepSize = speed * Time.deltaTime;
        vec.y = actor.transform.position.y;
        Vector3 diff = vec - actor.transform.position;
        float dist = diff.magnitude;
        // Within one step the actor snaps onto the point, and on arriving back at origin it also
        // takes the root's rotation; otherwise it faces along its path.
        if (dist <= stepSize)
        {
            actor.transform.position = vec;
            if (target == null)
            {
                actor.transform.rotation = transform.rotation;
            }
        }
        else if (diff != Vector3.zero)
        {
            actor.transform.rotation = Quaternion.LookRotation(diff, Vector3.up);
            actor.transform.position += diff * stepSize / dist;
        }
    }

    void attemptBoard()
    {
        if (AttemptingBoard != null)
        {
            AttemptingBoard(this, target);
        }
    }

    Transform[] getFirstChildren(Transform parent)
    {
        Transform[] allChildren = parent.GetComponentsInChildren<Transform>();
        Transform[] childrenParents = new Transform[parent.childCount];
        int i = 0;
        foreach(Transform t in allChildren)
        {
            if (t.parent == parent)
            {
                childrenParents[i] = t;
                i++;
            }
        }
        return childrenParents;
    }
}
