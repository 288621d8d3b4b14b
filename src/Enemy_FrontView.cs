using UnityEngine;

/// <summary>
/// A guard's view. Kill_Colliders switches off every collider of it, so it no longer sees.
/// </summary>
public class Enemy_FrontView : MonoBehaviour
{
    public void Kill_Colliders()
    {
        foreach (Collider col in GetComponentsInChildren<Collider>())
        {
            col.enabled = false;
        }
    }
}
