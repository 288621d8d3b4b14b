/*
 * Adds coins to the PlayerPrefs "Cash" total, which starts at zero when unset.
 */
using UnityEngine;

public class StoreManager : MonoBehaviour
{
    public void addCoins(int coins)
    {
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + coins);
    }
}
