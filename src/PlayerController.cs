/*
 * Handles the player's physical contacts through GameManager. Hits from enemy hands, bars and
 * enemy bullets apply scaled damage and play the hit effect. Money and health boxes are consumed,
 * and Usable objects are destroyed, with weapon pickups applied first. Triggers turn on UI buttons
 * (take-down, cover), start level cut scenes, collect the system password and open the database
 * panel. Leaving a cover wall undoes the cover state.
 */
using UnityEngine;


public class PlayerController : MonoBehaviour
{
    public ParticleSystem hitEffect;

    /// <summary>
    /// The base damage applies to punches. Bars deal 2 × 0.5 = 1 and enemy bullets 2 × 0.6 = 1.2
    /// with these defaults.
    /// </summary>
    public float receiveDamageValue = 2f, barDamageMultiplier=0.5f, bulletDamageMultiplier = 0.6f;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    
    private void OnCollisionEnter(Collision collision)
    {
        // Once the player is dead, every collision is ignored, including pickups.
        if (GameManager.Instance.playerCharacter.PlayerDead)
        {
            return;
        }

        if (collision.gameObject.GetComponentInParent<Enemy_Behaviour>())
        {
            // Any collider under a pro shooter or laser shooter enemy is skipped before name
            // matching, so it deals no damage here.
            if (collision.gameObject.GetComponentInParent<Enemy_Behaviour>().isProShooter || collision.gameObject.GetComponentInParent<Enemy_Behaviour>().isLaserShooter)
            {
                print("heelo");
                return;
            }
        }
        // Punches are recognised by the names of the enemy's left and right hand bones.
        if (collision.gameObject.name.Equals("mixamorig:RightHand") || collision.gameObject.name.Equals("mixamorig:LeftHand"))
        {
            if (GameManager.Instance)
            {
                // Only the first punching enemy is recorded; later punches keep the stored one.
                if(GameManager.Instance.enemyToPunch == null)
                {
                    GameManager.Instance.enemyToPunch = collision.gameObject.GetComponentInParent<Enemy_Behaviour>().gameObject;
                }
                print(collision.gameObject.name);
                GameManager.Instance.ReceiveDamage(receiveDamageValue);
                PlayHitEffect();
            }
        }

        // Weapon pickups stop punching and run PickUpItem before removal. Every Usable object is
        // destroyed, whether it has a WeaponPickup or not.
        if (collision.gameObject.tag.Equals("Usable"))
        {
            if (collision.gameObject.GetComponent<WeaponPickup>())
            {
                if (GameManager.Instance.isPunching)
                {
                    GameManager.Instance.isPunching = false;
                }
                print("wassup");
                collision.gameObject.GetComponent<WeaponPickup>().PickUpItem();
            }

            Destroy(collision.gameObject);
        }

        // Matching is on the exact object name. Spawned prefabs carry the "(Clone)" suffix, so
        // only instantiated money and health boxes match.
        switch (collision.gameObject.name)
        {
            case "Bar":
                if (GameManager.Instance)
                {
                    GameManager.Instance.ReceiveDamage(receiveDamageValue * barDamageMultiplier);
                    PlayHitEffect();
                }
                break;
             case "EnemyBullet":
                 if (GameManager.Instance)
                 {
                    GameManager.Instance.ReceiveDamage(receiveDamageValue*bulletDamageMultiplier);                    
                    PlayHitEffect();
                }
                
                break;
            case "Money(Clone)":
                // Cash is added straight to PlayerPrefs, 100 per pickup, even when there is no
                // GameManager.
                PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 100);
                if (GameManager.Instance)
                {
                    GameManager.Instance.Cash_Picked();
                }
                Destroy(collision.gameObject);
                break;
            case "HealthBox(Clone)":
                if (GameManager.Instance)
                {
                    GameManager.Instance.Count_Health(100, 0);
                }
                // The health box is destroyed even without a GameManager to apply the health.
                Destroy(collision.gameObject);
                break;
        }
    }


    private void OnTriggerEnter(Collider other)
    {
        // Picking up a knife enables the TakeDown button and consumes the knife.
        if (other.gameObject.tag.Equals("Knife"))
        {
            GameManager.Instance.uiManager.ChangeBtnState("TakeDown", true);
            Destroy(other.gameObject);
        }
        // NameToLayer returns -1 for an unknown layer name, which no object layer equals, so a
        // missing layer simply never matches.
        if(other.gameObject.layer == LayerMask.NameToLayer("PlayerWall_D"))
        {
            if (GameManager.Instance)
            {
                GameManager.Instance.uiManager.ChangeBtnState("CoverBtn", true);
                // The current cover object is kept for taking cover and cleared in OnTriggerExit.
                GameManager.Instance.currentCoverObj = other.gameObject;
            }

            print("aho jee");
        }

        // The cut scene starts only if one is not already running.
        if (other.gameObject.layer == LayerMask.NameToLayer("CutSceneTrigger") && !GameManager.Instance.isCutSceneSituation)
        {
            if (GameManager.Instance)
            {
                GameManager.Instance.ShowLevelCutScene();
            }

        }

        // Once PasswordCollected is set, further file triggers fail this check, so the password is
        // collected only once.
        if (other.gameObject.layer == LayerMask.NameToLayer("File") && SystemPasscodeManager.Instance && !SystemPasscodeManager.Instance.PasswordCollected)
        {
            GameManager.Instance.SystemPassword = SystemPasscodeManager.Instance.GetMainSystemPassword;
            GameManager.Instance.ShowCurrentTip();
            SystemPasscodeManager.Instance.PasswordCollected = true;
            StartCoroutine(GameManager.Instance.uiManager.DisplayMessage("System Password Collected", 3));
            Destroy(other.gameObject);

            
        }

        // Laptops open the database panel only after the password is collected and only if they
        // carry SystemProperties. Without the password, a denial message is shown.
        if(other.gameObject.layer == LayerMask.NameToLayer("System"))
        {
            if(SystemPasscodeManager.Instance.PasswordCollected)
            {
                if (other.gameObject.GetComponent<SystemProperties>())
                {
                    GameManager.Instance.CurrentSystemPassword = other.gameObject.GetComponent<SystemProperties>().systemPassword;
                    GameManager.Instance.uiManager.databasePanel.SetActive(true);

                    GameManager.Instance.IsSystemHackSituation = true;
                }
            }
            else
            {
                StartCoroutine(GameManager.Instance.uiManager.DisplayMessage("You Dont Have Authorization to Access This Laptop", 3));
            }

        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("PlayerWall_D"))
        {
            if (GameManager.Instance)
            {
                // Leaving a cover wall hides the button, ends cover and forgets the wall, undoing
                // what entry set up.
                GameManager.Instance.uiManager.ChangeBtnState("CoverBtn", false);
                GameManager.Instance.TakeCover(false);
                GameManager.Instance.currentCoverObj = null;
            }
        }

    }

    void PlayHitEffect()
    {
        // Passing true also plays the effect's child particle systems.
        hitEffect.Play(true);
    }
   
}
