using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The guard that Game_Controller spawns. It sets up what EnemyCommonBehaviour reads, stands or
/// patrols its points, can be lured, grabbed from a wall, and takes the player's hits.
/// </summary>
public class Enemy_Behaviour : EnemyCommonBehaviour
{
    public enum Enemy_StartState
    {
        Idle,
        Walk2D
    }

    public Enemy_StartState StartState;
    public bool hasPrisonKeys;
    public bool Called;

    void Start()
    {
        Enemy_Anim = GetComponent<Animator>();
        EnemyNav = GetComponent<NavMeshAgent>();
        // A prefab cannot hold the scene's player, so it is looked up here.
        Player = GameObject.Find("Player");
        EnemyHealth = 100;
        switch (EnemyType)
        {
            case State.Unarmed:
                Enemy_Attack = "Punch";
                Attack_Time = 1f;
                break;
            case State.Knife_Or_Rod:
                Enemy_Attack = "BatAttack";
                Attack_Time = 1f;
                break;
            case State.Pistol:
                Enemy_Attack = "PistolFire";
                Attack_Time = 1.5f;
                break;
            case State.Rifle:
                Enemy_Attack = "RifleFire";
                Attack_Time = 2f;
                break;
        }

        if (StartState == Enemy_StartState.Walk2D && Enemy_Destinations.Length > 0)
        {
            Enemy_CurrentState = Enemy_Behavior.Idle_Walk;
            Walk_Chk = true;
            Des_No = 0;
            EnemyCurrentState_Var = 0.5f;
            EnemyNav.SetDestination(Enemy_Destinations[0].transform.position);
        }
        else
        {
            Enemy_CurrentState = Enemy_Behavior.Idle;
            EnemyCurrentState_Var = 0;
        }
    }

    void Update()
    {
        if (Death_Chk || !EnemyNav.isActiveAndEnabled)
        {
            return;
        }
        if (Alert_Chk)
        {
            EnemyNav.SetDestination(Player.transform.position);
        }
        else if (EnemyNav.remainingDistance <= EnemyNav.stoppingDistance + 0.1f)
        {
            if (Called)
            {
                Called = false;
                if (!Walk_Chk)
                {
                    EnemyCurrentState_Var = 0;
                }
            }
            if (Walk_Chk)
            {
                // The next patrol point, then back to the first.
                Des_No = (Des_No + 1) % Enemy_Destinations.Length;
                EnemyNav.SetDestination(Enemy_Destinations[Des_No].transform.position);
            }
        }
    }

    /// <summary>
    /// Walks to the object's place: the player's Call, or where a thrown rock landed.
    /// </summary>
    public void Enemy_Called(GameObject obj)
    {
        Called = true;
        EnemyCurrentState_Var = 0.5f;
        if (EnemyNav.isActiveAndEnabled)
        {
            EnemyNav.SetDestination(obj.transform.position);
        }
    }

    public void EnemyTurn(string side)
    {
        Walk_Chk = false;
        Enemy_Anim.SetTrigger("Turn" + side);
    }

    /// <summary>
    /// Grabbed from behind at a wall; the grab animation's event ends it through EnemyDeadEvent.
    /// </summary>
    public void EnmeyGrabbed_Wall(string side)
    {
        enemyGrabbedFromBehind = true;
        StopAllCoroutines();
        Enemy_Anim.SetTrigger("Grabbed" + side);
    }

    void OnCollisionEnter(Collision collision)
    {
        Player_BehaviourController player = Player.GetComponent<Player_BehaviourController>();
        GameObject hit = collision.gameObject;
        if (hit == player.Hand1 || hit == player.Hand2)
        {
            Enemy_Health(10, hit.name);
        }
        else if (hit == player.Knife || hit == player.bar)
        {
            Enemy_Health(20, hit.name);
        }
        else if (hit.GetComponent<Bullet_Move>() && hit.name != "EnemyBullet")
        {
            Enemy_Health(25, hit.name);
        }
    }
}
