using UnityEngine;

/// <summary>
/// The player camera's rig: whether it is in its weapon (aiming) mode.
/// </summary>
public class MouseLooking_TC : MonoBehaviour
{
    public bool Weapon_Weilded;

    public void Weapon_Wield()
    {
        Weapon_Weilded = true;
    }

    public void Weapon_UnWield()
    {
        Weapon_Weilded = false;
    }
}
