using UnityEngine;

/// <summary>
/// Marks a security camera's detector; LockObjectType looks it up to switch the camera's renderer.
/// </summary>
public class CameraDetector : MonoBehaviour
{
}
