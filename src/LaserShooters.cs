using UnityEngine;

/// <summary>
/// This class has no behaviour of its own.
/// </summary>
public class LaserShooters : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

}
