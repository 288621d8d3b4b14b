/*
 * Runs the main menu screen. Awake loads progress, cash and XP from PlayerPrefs into the labels.
 * Start plays menu music and locks or unlocks the level buttons against currentLevel, the highest
 * unlocked level. Button handlers switch panels, play click sounds, report ad events and open
 * store pages. The "LevelSelected" pref carries the chosen level from SelectLevel to LoadGamePlay,
 * which copies it to "Level" before loading a scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
    /// <summary>
    /// Only the first instance is stored; later ones leave it unchanged but keep running.
    /// </summary>
    public static MainMenuManager instance;

    [Header("Panels")]
    public GameObject mainMenuPanel,levelSelectionPanel,settingsPanel, storePanel, exitPanel,loadingScreen, cashParent, moreGamesOnLoadingPart;

    [Header("TextFields")]
    public Text cashText;
    public Image xpImage;
    public Text xpLevel, xpCurrentLevel;   
    

    [Space(3)]
    [Header("Level Buttons")]
    public LevelBtnController[] levelBtns;

    /// <summary>
    /// When set, all prefs are wiped before anything is read, so the menu shows defaults: level 1
    /// unlocked and 0 cash.
    /// </summary>
    public bool deletePrefs;
    private int currentLevel, currentCash;

    private int selectedLevel;
    private bool isLevelClicked;
    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }

        if(deletePrefs)
        {
            PlayerPrefs.DeleteAll();
        }

        // The default of 1 means a fresh install has level 1 unlocked.
        currentLevel = PlayerPrefs.GetInt("LevelsCleared",1);
        currentCash = PlayerPrefs.GetInt("Cash", 0);

        xpCurrentLevel.text = PlayerPrefs.GetInt(Constants.xpPref).ToString() + "/" + Constants.GetRequiredXP().ToString();
        xpLevel.text = "LVL " + PlayerPrefs.GetInt(Constants.levelPref, 1).ToString();
        // Both values are cast to float to avoid integer division; for example, 150 XP of 300
        // required gives a fill of 0.5.
        xpImage.fillAmount = (float)PlayerPrefs.GetInt(Constants.xpPref) / (float)Constants.GetRequiredXP();
        print("LOL   "+Constants.currentXP);

        cashText.text = currentCash.ToString();

        print("CurrentLevel" + currentLevel);

        // Writing the value back ensures the key exists, holding 1 by default.
        selectedLevel = PlayerPrefs.GetInt("LevelSelected", 1);
        PlayerPrefs.SetInt("LevelSelected", selectedLevel);
    }


    // Start is called before the first frame update
    void Start()
    {
        if(SoundController.instance)
        {
            SoundController.instance.PlayMainMenuMusic();
        }

        // Runs after Awake has loaded currentLevel, which the button states depend on.
        CheckUnlockedLevels();
    }

    public void RemoveAds()
    {
        if (AdsManager.Instance)
        {
             // The handler is attached for this request and detaches itself when the purchase
             // result arrives.
             AdsManager.Instance.OnItemPurchased += Instance_OnItemPurchased;
            AdsManager.Instance.PurchaseProduct("remove_ads");
        }
    }

    private void Instance_OnItemPurchased(bool _result, string _productID)
    {
        // Only a successful purchase of "remove_ads" stores the flag. Any result, success or not,
        // still detaches the handler.
        if (_result)
        {
            if (_productID.Equals("remove_ads"))
            {
                PlayerPrefs.SetString("RemoveAds", "true");
            }            
        }

        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnItemPurchased -= Instance_OnItemPurchased;
        }
    }

    public void PrivacyPolicy()
    {
        if (SoundController.instance)
        {
            SoundController.instance.PlayButtonClick();
        }

        Application.OpenURL("https://studio.example/policy.html");
    }

    public void CheckUnlockedLevels()
    {
        // Replaces the value read in Awake, so the menu preselects the highest unlocked level.
        PlayerPrefs.SetInt("LevelSelected", currentLevel);
        for (int i = 0; i <= levelBtns.Length-1; i++)
        {
            // Button index i stands for level i+1; with currentLevel 3, indices 0 to 2 are
            // unlocked and 3 onward are locked.
            if(i+1 <= currentLevel)
            {
                levelBtns[i].lockImage.SetActive(false);
                levelBtns[i].GetComponent<Image>().sprite = levelBtns[i].coloredImg;
                if(levelBtns[i].GetComponent<Button>())
                {
                    levelBtns[i].GetComponent<Button>().interactable = true;
                }
            }
            else
            {
                levelBtns[i].lockImage.SetActive(true);
                levelBtns[i].GetComponent<Image>().sprite = levelBtns[i].blackWhiteImg;
                if (levelBtns[i].GetComponent<Button>())
                {
                    levelBtns[i].GetComponent<Button>().interactable = false;
                }
            }
        }
    }



    public void SelectLevel(int lvlNumber)
    {
        // Levels above the highest unlocked one are ignored, which matches the locked buttons
        // being non-interactable.
        if(lvlNumber > currentLevel)
        {
            return;
        }
        PlayerPrefs.SetInt("LevelSelected",lvlNumber);
        for (int i = 0; i <= levelBtns.Length-1; i++)
        {
            // Every ring is reset and hidden first, so only the selected level's ring is shown.
            levelBtns[i].circleImage.fillAmount = 0;
            levelBtns[i].circleImage.gameObject.SetActive(false);
            if(i+1 == PlayerPrefs.GetInt("LevelSelected"))
            {
                SoundController.instance.PlayLevelClickMusic();
                // The flag ends up true within this call, and FillCircleImage only reads it
                // between frames, so the new fill sees it as true.
                isLevelClicked = false;
                levelBtns[i].circleImage.gameObject.SetActive(true);
                isLevelClicked = true;
                StopCoroutine(FillCircleImage(levelBtns[i].circleImage));
                StartCoroutine(FillCircleImage(levelBtns[i].circleImage));


            }
        }
    }

    IEnumerator FillCircleImage(Image img)
    {
        while(img.fillAmount < 1)
        {
            if(!isLevelClicked)
            {
                img.fillAmount = 0;
                img.gameObject.SetActive(false);
                break;
            }
            // Starting from 0, the ring passes 1 after 15 frames (0.07 × 15 = 1.05); fillAmount is
            // clamped to 1, and the loop ends.
            img.fillAmount += 0.07f;
            yield return new WaitForEndOfFrame();            

        }
        StopCoroutine(FillCircleImage(img));
    }

    public void LevelSelection(bool isEnable)
    {
        // Passing true shows level selection and hides the main menu and cash; passing false does
        // the reverse.
        levelSelectionPanel.SetActive(isEnable);
        mainMenuPanel.SetActive(!isEnable);
        cashParent.SetActive(!isEnable);
        if (SoundController.instance)
        {
            SoundController.instance.PlayButtonClick();
        }
    }

    public void BackFromLevelSelection()
    {
        mainMenuPanel.SetActive(true);
        levelSelectionPanel.SetActive(false);
        cashParent.SetActive(true);
        if (SoundController.instance)
        {
            SoundController.instance.PlayButtonClick();
        }
    }

    /// <summary>
    /// Updates only the label; the stored cash is not changed.
    /// </summary>
    public void UpdateCashText( int val)
    {
        cashText.text = val.ToString();
    }

    public void SettingsPanel(bool isEnable)
    {
        if (SoundController.instance)
        {
            SoundController.instance.PlayButtonClick();
        }

        // Ad hooks fire only when the panel opens, not when it closes.
        if(isEnable && AdsManager.Instance)
        {
            AdsManager.Instance.OnSettingsScreen();
            AdsManager.Instance.SetEvent("game_settings");
        }

        settingsPanel.SetActive(isEnable);
    }

    public void StorePanel(bool isEnable)
    {
        if (SoundController.instance)
        {
            SoundController.instance.PlayButtonClick();
        }

        storePanel.SetActive(isEnable);
    }

    public void MoreGamesPanel()
    {
        if (SoundController.instance)
        {
            SoundController.instance.PlayButtonClick();
        }
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games");

        if(AdsManager.Instance)
        {
            AdsManager.Instance.SetEvent("MoreGamesPressed");
        }
    }

    public void ExitPanel(bool isEnable)
    {
        if (SoundController.instance)
        {
            SoundController.instance.PlayButtonClick();
        }

        if(isEnable && AdsManager.Instance)
        {
            AdsManager.Instance.OnExitScreen();
            AdsManager.Instance.SetEvent("game_exit");
        }
        exitPanel.SetActive(isEnable);
    }
    public void MainMenuPanel(bool isEnable)
    {
        if (SoundController.instance)
        {
            SoundController.instance.PlayButtonClick();
        }

        mainMenuPanel.SetActive(isEnable);
    }
    public void RateUs()
    {
        if (SoundController.instance)
        {
            SoundController.instance.PlayButtonClick();
        }

        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public void LoadGamePlay()
    {
        // The selected level, defaulting to 1, is stored under "Level" before the scene loads.
        PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("LevelSelected", 1));
        moreGamesOnLoadingPart.SetActive(true);
        loadingScreen.SetActive(true);

        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnLoading();
            AdsManager.Instance.SetEvent("game_loading");
        }

        // The flag is set before loading, so the intro animation scene is chosen only on the first
        // play; later plays go straight to "GameplayNew". Music is stopped only for the animation
        // scene.
        if (PlayerPrefs.GetInt("HasAnimationPlayed") == 0)
        {
            PlayerPrefs.SetInt("HasAnimationPlayed", 1);
            if (SoundController.instance)
            {
                SoundController.instance.StopMusic();
            }

            SceneManager.LoadScene("GameplayAnimation");
        }
        else
        {
            SceneManager.LoadScene("GameplayNew");
        }
    }

    public void YesExit()
    {
        if (SoundController.instance)
        {
            SoundController.instance.PlayButtonClick();
        }

        // Quits through Unity's normal quit sequence, which saves PlayerPrefs.
        Application.Quit();
    }

    public void NoExit()
    {
        if (SoundController.instance)
        {
            SoundController.instance.PlayButtonClick();
        }

        exitPanel.SetActive(false);
    }
}
