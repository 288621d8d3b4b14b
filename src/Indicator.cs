using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's living guards, and the one nearest to the player (the stealth target).
/// </summary>
public class Indicator : MonoBehaviour
{
    public static Indicator Instance;
    public List<GameObject> Enemies = new List<GameObject>();
    bool gathered;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        // Guards are spawned in Game_Controller's Start, so they are gathered on the first frame.
        if (!gathered)
        {
            Enemies.AddRange(GameObject.FindGameObjectsWithTag("Enemy"));
            gathered = true;
        }
    }

    public GameObject Target
    {
        get
        {
            GameObject nearest = null;
            if (Player_BehaviourController.Instance == null)
            {
                return null;
            }
            Vector3 player = Player_BehaviourController.Instance.transform.position;
            foreach (GameObject enemy in Enemies)
            {
                if (enemy != null && (nearest == null || Vector3.Distance(player, enemy.transform.position) < Vector3.Distance(player, nearest.transform.position)))
                {
                    nearest = enemy;
                }
            }
            return nearest;
        }
    }
}
