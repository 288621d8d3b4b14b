/*
 * Drives the stage selection screen. On enable it reads the saved unlocked count, animates the
 * newest unlocked button, and runs a coroutine that hides stagesArray objects for unlocked stages
 * and shows them for locked ones. LevelClicked accepts only unlocked 1-based stage numbers, saves
 * the pick and highlights it; startClicked then loads a first-time cutscene or the gameplay scene.
 * unlockedLevels is shared state: OnEnable sets it, InstantiateStages may raise it, and
 * LevelClicked checks against it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectionUI : MonoBehaviour
{

    public GameObject[] stagesArray;

    public Text coins;
    public Text RewardText;
    public Text ShipsText;
    public Text HeliText;
    int currentCoins;

    public List<int> LevelsReward;
    public GameObject RewardPanel;
    public GameObject Objs_toShow;
    public GameObject MoreMissions;
    public GameObject LevelUp;
    public GameObject LevelFail;

    public Button[] SB;
    public List<int> ShipsInLevel;
    public List<int> HeliInLevel;

    public bool isClearAnimPlayerPref;

    private int unlockedLevels = 1;

    public int[] Kills = new int[] { 3, 5, 7, 9, 11, 11, 11, 11, 11, 11, 11, 11, 11, 11, 11 };
    // Use this for initialization
    private void Start()
    {
        // Removing "Animation" makes StartAnimPlay load the "Animation" scene again instead of
        // "Gameplay".
        if (isClearAnimPlayerPref)
        {
            PlayerPrefs.DeleteKey("Animation");
        }
    }

    void OnEnable()
    {
        Singleton<GameController>.Instance.Open_All_MISSIONS();
        Time.timeScale = 1;
        // "UnlockedLevels" is 1-based and defaults to 1. It must stay between 1 and SB.Length to
        // index SB. "Level" holds the chosen stage apart from it.
        unlockedLevels = PlayerPrefs.GetInt("UnlockedLevels", 1);
        print(unlockedLevels);
        // With the default of 1 this animates SB[0]; only the button of the highest unlocked stage
        // gets its Animator enabled here.
        SB[unlockedLevels - 1].GetComponent<Animator>().enabled = true;

        StartCoroutine(InstantiateStages());
    }

    void OnDisable()
    {
        UIScreensHandler mainMenu = FindObjectOfType<UIScreensHandler>();
        if (mainMenu != null)
        {
            mainMenu.LevelDisabled();
        }
    }

    IEnumerator InstantiateStages()
    {
        Debug.Log("unlocked stages " + unlockedLevels);

        if (Singleton<GameController>.Instance.getUnlockedMissions() == 2 && Singleton<GameController>.Instance.SelectedMission == 1)
        {
            // When mission 1 is selected and two missions are unlocked, stages 1 to 20 are treated
            // as unlocked, and LevelClicked then checks against 20 as well.
            unlockedLevels = 20;

        }


        for (int i = 0; i < stagesArray.Length; i++)
        {
            // With unlockedLevels 3, indices 0 to 2 hide their stagesArray object and become
            // interactable; later ones show it, and their SB interactable state is left as it was.
            if (i < unlockedLevels)
            {
                stagesArray[i].SetActive(false);
                SB[i].interactable = true;
            }
            else
            {
                stagesArray[i].SetActive(true);
            }
        }
        // All stage setup happens before this single yield, so the wait delays nothing visible.
        yield return new WaitForSeconds(0.2f);
    }

    public void LevelClicked(int lvlNumb)
    {

        Debug.Log("unlockedStages " + unlockedLevels);
        // Stage numbers are 1-based: with 3 stages unlocked, clicking 4 is ignored.
        if (lvlNumb > unlockedLevels)
        {
            return;
        }

        // Saved after the lock check, so a rejected click leaves "Level" as it was.
        PlayerPrefs.SetInt("Level", lvlNumb);

        // Turning off every highlight first leaves exactly one active, the first child of the
        // chosen stage's parent.
        for (int i = 0; i < stagesArray.Length; i++)
        {
            stagesArray[i].gameObject.transform.parent.transform.GetChild(0).transform.gameObject.SetActive(false);
        }

        stagesArray[lvlNumb - 1].gameObject.transform.parent.transform.GetChild(0).transform.gameObject.SetActive(true);
        RewardPanel.SetActive(true);
    }

    public void startClicked()
    {
        Singleton<GameController>.Instance.soundController.PlayButtonClick();

        AdsManager.Instance.OnLoading();
        AdsManager.Instance.HideBanner();
        FindObjectOfType<UIScreensHandler>().setScreen(5);

        // An absent "CutScene" key reads as 0, so the first start plays "GameplayAnimation". The
        // flag is written after the load call and still takes effect, because LoadScene switches
        // scenes on a later frame.
        if (PlayerPrefs.GetInt("CutScene") == 0)
        {
            SceneManager.LoadScene("GameplayAnimation");
            PlayerPrefs.SetInt("CutScene", 1);
        }
        else
        {
            SceneManager.LoadScene("GameplayNew");
        }
     
        Resources.UnloadUnusedAssets();

        // The analytics event is sent only when an AdsManager instance exists.
        if (AdsManager.Instance)
        {
            AdsManager.Instance.SetEvent("GamePlay_Started");

        }
        Objs_toShow.SetActive(false);
    }

    void StartAnimPlay()
    {
        if (PlayerPrefs.GetString("Animation") == "Played")
        {
            SceneManager.LoadScene("Gameplay");
        }
        else
        {
            SceneManager.LoadScene("Animation");
            Resources.UnloadUnusedAssets();
        }
    }

    public void BackClicked()
    {
        Singleton<GameController>.Instance.soundController.PlayButtonClick();
        FindObjectOfType<UIScreensHandler>().setScreen(1);
        //reset all panels on back press
        int selectedLevel = Singleton<GameController>.Instance.SelectedLevel;
        RewardPanel.SetActive(false);
        // SelectedLevel 0 means nothing was chosen; otherwise it is 1-based and indexes
        // stagesArray at SelectedLevel - 1.
        if (selectedLevel != 0)
        {
            stagesArray[Singleton<GameController>.Instance.SelectedLevel - 1].gameObject.transform.parent.transform.GetChild(0).transform.gameObject.SetActive(false);
            for (int i = 0; i < stagesArray.Length; i++)
            {
                stagesArray[i].gameObject.transform.parent.transform.GetChild(0).transform.gameObject.SetActive(false);
            }
        }
    }


    public void OpenStore()
    {
        UIScreensHandler mainMenu = FindObjectOfType<UIScreensHandler>();
        if (mainMenu != null)
        {
            // Screen 6 is opened first, then the cash panel is told it was reached from "Level".
            mainMenu.setScreen(6);
            mainMenu.OpenCashPanel("Level");
        }
    }

    /// <summary>
    /// LEVEL UP BUST.
    /// </summary>
    public void OpenLevelCompletepanel()
    {
        LevelUp.SetActive(true);
    }
}
