using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The health bar shown over a guard.
/// </summary>
public class EnemyLocator : MonoBehaviour
{
    public Image healthBar;

    public void updateBarValue(float value)
    {
        healthBar.fillAmount = value;
    }

    public void DestroyHealthBar()
    {
        Destroy(healthBar.gameObject);
    }
}
