/*
 * Backs an exit dialog. YesPressed clears the "Gameplay_Check" key and quits, and NoPressed
 * removes the dialog. ExitClicked routes button action strings either back to menu screen 0 or to
 * opening store pages.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitUIController : MonoBehaviour {

    /// <summary>
    /// Counts CoderButtonPress calls on this instance only; it is not saved, so it starts from 0
    /// whenever the dialog is created anew.
    /// </summary>
    private int count;
    public GameObject Objs_toShow;
    
	// Use this for initialization
	void Start () {
    }

    //yes button click
    public void YesPressed()
    {
        PlayerPrefs.SetInt("Gameplay_Check", 0);
        Application.Quit();
    }

    //no button click
    public void NoPressed()
    {
        Singleton<GameController>.Instance.soundController.PlayButtonClick();
        // Destroys the whole GameObject after 0.13 s rather than hiding it, then unloads assets
        // that are no longer referenced.
        Destroy(gameObject, 0.13f);
        Resources.UnloadUnusedAssets();
    }

    public void ExitClicked(string action)
    {
        Singleton<GameController>.Instance.soundController.PlayButtonClick();
        // Action names must match exactly; an unknown string only plays the click.
        switch (action)
        {
            case "Cancel":
                // Cancel is the only action that switches screens and reactivates Objs_toShow.
                FindObjectOfType<UIScreensHandler>().setScreen(0);
                Objs_toShow.SetActive(true);
                break;
            case "MoreGames":
                MoreGamesPressed();
                break;
            case "RateUs":
                RateUsPressed();
                break;
            case "Game1":
                Game1Pressed();
                break;
            case "Game2":
                Game2Pressed();
                break;
            case "Game3":
                Game3Pressed();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Open more games on google play store
    /// </summary>
    public void MoreGamesPressed()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }

    /// <summary>
    /// Open rate us link of google play store
    /// </summary>
    public void RateUsPressed()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.maingame");
    }

    public void Game1Pressed()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game1");
    }

    public void Game2Pressed()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game2");
    }

    public void Game3Pressed()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game3");
    }

    public void CoderButtonPress()
    {
        count++;
        print("count is : " + count);

        // Every 20th press grants 5000 coins through storeManager and restarts the count.
        if (count >= 20)
        {
            Singleton<GameController>.Instance.storeManager.addCoins(5000);
            count = 0;
        }
    }
	
	
}
