using UnityEngine;

/// <summary>
/// The lock-pick pin. False_Lock is set when the lock timer runs out.
/// </summary>
public class Moving_Pin : MonoBehaviour
{
    public bool False_Lock;
}
