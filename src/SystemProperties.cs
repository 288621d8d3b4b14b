using UnityEngine;

/// <summary>
/// A laptop's own password.
/// </summary>
public class SystemProperties : MonoBehaviour
{
    public string systemPassword;
}
