using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// A guard dog: once alerted it goes after the player.
/// </summary>
public class DogBehaviour : MonoBehaviour
{
    public bool Alert_Chk;
    GameObject Player;

    void Update()
    {
        if (Alert_Chk && Player)
        {
            GetComponent<NavMeshAgent>().SetDestination(Player.transform.position);
        }
    }

    public void Alert()
    {
        Alert_Chk = true;
        Player = GameObject.Find("Player");
        GetComponent<Animator>().SetTrigger("Alert");
    }
}
