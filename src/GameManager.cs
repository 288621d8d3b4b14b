using UnityEngine;

/// <summary>
/// The hub that the newer scripts call. It keeps the state they read and write, and hands each call
/// on to the code that already does the work (Game_Controller, the player).
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public delegate void UnlockObject(int lockIndex, bool state, int levelNo);
    /// <summary>
    /// Raised by whatever opens a lock; LockObjectType listens.
    /// </summary>
    public UnlockObject unlockObject;

    public delegate void ShowTip(int index);
    public static event ShowTip showTip;

    public UIManager uiManager;
    public Player_BehaviourController playerCharacter;
    /// <summary>
    /// One per level, indexed like Game_Controller.LevelNo.
    /// </summary>
    public LevelBehaviour[] levels;

    public int currentLevelGuideIndex;
    public bool isStealthSituation, shallStealKeys, isPunching, isCutSceneSituation, IsSystemHackSituation;
    public GameObject enemyToStealKeysFrom, lockToLookAt, enemyToPunch, currentCoverObj;
    public string SystemPassword, CurrentSystemPassword;

    void Awake()
    {
        Instance = this;
    }

    LevelBehaviour CurrentLevel
    {
        get { return levels[Game_Controller.Instance.LevelNo]; }
    }

    public void ShowCurrentTip()
    {
        if (showTip != null)
        {
            showTip(currentLevelGuideIndex);
        }
    }

    /// <summary>
    /// Credits the level's cash and XP, opens the next level in the main menu when this was the
    /// highest (never past the last level), then shows the level-complete panel.
    /// </summary>
    public void LevelComplete()
    {
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + CurrentLevel.levelCompleteCash);
        Constants.AddXP(CurrentLevel.levelXP);
        int levelNumber = Game_Controller.Instance.LevelNo + 1;
        if (PlayerPrefs.GetInt("LevelsCleared", 1) <= levelNumber)
        {
            PlayerPrefs.SetInt("LevelsCleared", System.Math.Min(levelNumber + 1, levels.Length));
        }
        Game_Controller.Instance.GameCompleteOfNewLevels();
    }

    public void EnemyKilled(GameObject enemy)
    {
        Game_Controller.Instance.Enemy_Count(enemy);
    }

    public void Cash_Picked()
    {
        Game_Controller.Instance.Cash_Picked();
    }

    public void Count_Health(float health, int textIndex)
    {
        Game_Controller.Instance.Count_Health(health);
    }

    public void ReceiveDamage(float damage)
    {
        playerCharacter.Damage(damage);
    }

    public void TakeCover(bool take)
    {
        if (take)
        {
            playerCharacter.Find_Cover();
        }
        else if (playerCharacter.In_Cover)
        {
            playerCharacter.MoveOut_Cover();
        }
    }

    public void StealthState()
    {
        if (!playerCharacter.StealthMode_check)
        {
            playerCharacter.Player_StealthMode();
        }
    }

    public void ShowLevelCutScene()
    {
        isCutSceneSituation = true;
        foreach (GameObject obj in CurrentLevel.objectsForCutScene)
        {
            obj.SetActive(true);
        }
    }
}
