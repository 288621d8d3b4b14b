using UnityEngine;

/// <summary>
/// Kept across scenes: mission progress, the sound and store, and the level that is running.
/// </summary>
public class GameController : Singleton<GameController>
{
    public StoreManager storeManager;
    [HideInInspector]
    public Game_Controller gameControllerJalvabex;
    [HideInInspector]
    public FurtherLevelHandler levelHandler;
    public int SelectedMission = 1;

    int unlockedMissions = 1;

    void Awake()
    {
        // A menu loaded again brings its own copy; the one kept from before stays.
        if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    public SoundController soundController
    {
        get { return SoundController.instance; }
    }

    /// <summary>
    /// The stage saved under "Level"; 0 while none is saved.
    /// </summary>
    public int SelectedLevel
    {
        get { return PlayerPrefs.GetInt("Level"); }
    }

    /// <summary>
    /// Mission 2 opens once mission 1's last stage is done (Game_Controller saves "Once" then).
    /// </summary>
    public void Open_All_MISSIONS()
    {
        if (PlayerPrefs.GetInt("Once", 0) == 1)
        {
            unlockedMissions = 2;
        }
    }

    public int getUnlockedMissions()
    {
        return unlockedMissions;
    }

    /// <summary>
    /// Opens the stage after the completed one ("Level"), never past the 20 stages of a mission;
    /// replaying an earlier stage keeps the stages already open.
    /// </summary>
    public void UnlockNextStage()
    {
        int stage = PlayerPrefs.GetInt("Level", 1);
        if (stage < 20 && stage >= PlayerPrefs.GetInt("UnlockedLevels", 1))
        {
            PlayerPrefs.SetInt("UnlockedLevels", stage + 1);
        }
    }
}
