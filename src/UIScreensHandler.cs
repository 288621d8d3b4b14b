/*
 * Switches between the main menu's screens and shows the saved cash and XP. Exactly one entry of
 * allScreens is active, and screenId tracks its index. Each screen change goes through setScreen,
 * which hides the current entry before showing the new one. Escape moves back one step along a
 * fixed map. Check_Status opens the mission or level screen, depending on two flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIScreensHandler : MonoBehaviour
{
    public List<GameObject> allScreens;
    public int screenId;
    public int Score = 0;
    float XP;
    bool IsLevel, IsMission;
    public GameObject InAppScreen;
    public GameObject Objs_toShow;

    public Text Score_Txt;
    public Image XP_IMG;

    public bool clearPrefs;


    // Use this for initialization

    void Start()
    {
        // Clearing runs before the reads below, so with this set the cash shown is 0.
        if (clearPrefs)
        {
            PlayerPrefs.DeleteAll();
        }

        Singleton<GameController>.Instance.soundController.PlayMainMenuMusic();

        print("cash = " + PlayerPrefs.GetInt("Cash"));

        Score_Txt.text = PlayerPrefs.GetInt("Cash").ToString();
        // The XP bar fills as the main menu's does: saved XP over the XP this level needs.
        XP_IMG.fillAmount = (float)PlayerPrefs.GetInt(Constants.xpPref) / (float)Constants.GetRequiredXP();

        // The chosen stage is written back as saved (1 when none), not replaced.
        PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level", 1));

    }

    void OnEnable()
    {

        // When Menu_Num is above zero (a level was completed), the menu opens on screen 1 instead
        // of the default screen.
        if (Game_Controller.Menu_Num > 0)
        {
            setScreen(1);

        }
    }



    void Show_Banner()
    {
    }

    /// <summary>
    /// The id must be a valid index into allScreens, because the old entry is indexed before
    /// screenId changes.
    /// </summary>
    public void setScreen(int id)
    {
        allScreens[screenId].SetActive(false);
        screenId = id;
        allScreens[screenId].SetActive(true);
    }


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Singleton<GameController>.Instance.soundController.PlayButtonClick();
            Objs_toShow.SetActive(true);
            // From screen 0, Escape opens screen 4, hides Objs_toShow and notifies the ads
            // manager. Screen 2 goes back to 1, and screens 1, 3, 4, 6 and 7 go to 0. Any other id
            // keeps its screen, but the click still plays and Objs_toShow is shown.
            switch (screenId)
            {
                case 0:
                    setScreen(4);
                    Objs_toShow.SetActive(false);
                    AdsManager.Instance.OnExitScreen();
                    break;
                case 1:

                    setScreen(0);

                    break;
                case 2:
                    setScreen(1);
                    break;
                case 3:
                    setScreen(0);
                    break;
                case 4:
                    setScreen(0);
                    break;

                case 6:
                    setScreen(0);
                    break;
                case 7:
                    setScreen(0);
                    break;
            }
        }


    }

    public void OpenCashPanel(string type)
    {
    }

    public void MissionDisabled()
    {
        IsMission = false;
    }

    public void LevelDisabled()
    {

        IsLevel = false;

    }

    /// <summary>
    /// The mission flag wins: it opens screen 1. Otherwise the level flag opens screen 2, and with
    /// neither flag set the screen stays as it is.
    /// </summary>
    public void Check_Status()
    {
        if (IsMission)
        {
            setScreen(1);

        }
        else
        {
            if (IsLevel)
            {
                setScreen(2);

            }
        }

    }




}//class
