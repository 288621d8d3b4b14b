/*
 * A trigger volume around the player that reports nearby enemies and locks to GameManager. It
 * turns on the stealth-attack and steal-keys buttons, calls StealthState every physics step while
 * an enemy is inside during stealth, and remembers the first lock and the first key-carrying enemy
 * it meets.
 */
using UnityEngine;

public class PlayerEnemyDetector : MonoBehaviour
{
    

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag.Equals("Enemy"))
        {
            // This class only turns the StealthAttack button on; it never turns it off.
            if (GameManager.Instance.isStealthSituation)
            {
                GameManager.Instance.uiManager.ChangeBtnState("StealthAttack",true);
            }

            // StealKeys needs an Enemy_Behaviour that has prison keys and a level that allows
            // stealing keys.
            if (other.gameObject.GetComponent<Enemy_Behaviour>() && other.gameObject.GetComponent<Enemy_Behaviour>().hasPrisonKeys && GameManager.Instance.shallStealKeys)
            {
                GameManager.Instance.uiManager.ChangeBtnState("StealKeys", true);
            }
        }

        if(other.gameObject.layer == LayerMask.NameToLayer("Lock"))
        {
            // The first lock entered is kept; entering a second lock does not replace it.
            if(GameManager.Instance.lockToLookAt == null)
            {
                GameManager.Instance.lockToLookAt = other.gameObject;
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag.Equals("Enemy"))
        {
            if (GameManager.Instance)
            {
                if (GameManager.Instance.isStealthSituation)
                {
                    // OnTriggerStay runs every physics step for each enemy collider inside, so two
                    // enemies mean two calls per step.
                    GameManager.Instance.StealthState();
                }

                // The first enemy carrying prison keys is taken and kept; nothing here clears it.
                if (GameManager.Instance.shallStealKeys && GameManager.Instance.enemyToStealKeysFrom == null && other.gameObject.GetComponent<Enemy_Behaviour>() && other.gameObject.GetComponent<Enemy_Behaviour>().hasPrisonKeys)
                {
                    GameManager.Instance.enemyToStealKeysFrom = other.gameObject;
                }

            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Leaving any lock clears the stored one. For example, after entering A then B, A is kept,
        // and exiting B clears it.
        if (other.gameObject.layer == LayerMask.NameToLayer("Lock"))
        {
            if (GameManager.Instance.lockToLookAt)
            {
                GameManager.Instance.lockToLookAt = null;
            }
        }

        // Any enemy leaving hides StealKeys, even if another key carrier is still inside.
        if (other.gameObject.tag.Equals("Enemy") && GameManager.Instance.shallStealKeys)
        {
            GameManager.Instance.uiManager.ChangeBtnState("StealKeys", false);
        }
    }
}
