using UnityEngine;

/// <summary>
/// A weapon lying in the level. weapon is "Knife_Rod", "Pistol" or "Rifle".
/// </summary>
public class WeaponPickup : MonoBehaviour
{
    public string weapon;

    public void PickUpItem()
    {
        GameManager.Instance.playerCharacter.Weapon_Picked(weapon);
    }
}
