/*
 * Checks the main menu scene, run by MainMenuManager and the shared SoundController, against
 * values saved in PlayerPrefs. Each test class writes PlayerPrefs before loading MainMenu, because
 * the menu reads the save when it starts, and the Play base resets the session for every test.
 * MainMenuJobsTests drives the menu's button methods for choosing a level, switching panels,
 * loading gameplay, removing ads and opening links. SoundAndXpTests covers the sound and music
 * switches, the sound controller surviving a scene change, XP level-ups in Constants and the prefs
 * wipe flag.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : Play
{
    [Fact]
    public void OpeningTheMenuShowsSavedProgressAndLocksLevels()
    {
        // The prefs are written before Load because the menu reads them on its first frame.
        // Written afterwards, they would leave the labels at their defaults.
        PlayerPrefs.SetInt("Cash", 700);
        PlayerPrefs.SetInt("XP", 112);
        PlayerPrefs.SetInt("LevelXP", 1);
        PlayerPrefs.SetInt("LevelsCleared", 2);
        Load("MainMenu");
        var menu = Find<MainMenuManager>();
        Assert.Equal("700", menu.cashText.text);
        // At level 1 the required XP is 224, so 112 XP reads 112/224 and fills the bar to 112 /
        // 224 = 0.5.
        Assert.Equal("112/224", menu.xpCurrentLevel.text);
        Assert.Equal("LVL 1", menu.xpLevel.text);
        Assert.Equal(0.5f, menu.xpImage.fillAmount);
        // LevelsCleared = 2 leaves the first two buttons usable. Each of the last three is locked,
        // with its lock image on and the locked sprite.
        Assert.Equal(new[] { true, true, false, false, false }, menu.levelBtns.Select(b => b.GetComponent<Button>().interactable));
        Assert.Equal(new[] { false, false, true, true, true }, menu.levelBtns.Select(b => b.lockImage.activeSelf));
        Assert.Equal("level locked", menu.levelBtns[2].GetComponent<Image>().sprite.name);
        // Menu music is expected to be playing as soon as the scene starts.
        Assert.True(SoundController.instance.GetComponent<AudioSource>().isPlaying);
    }
}

public class MainMenuJobsTests : Play
{
    MainMenuManager menu;
    AudioSource audio;

    /// <summary>
    /// xUnit makes a new instance for each test, so every test here starts from a fresh menu with
    /// three levels cleared. The app identifier is set because the rate link is built from it.
    /// </summary>
    public MainMenuJobsTests()
    {
        Application.identifier = "com.test.game";
        PlayerPrefs.SetInt("LevelsCleared", 3);
        Load("MainMenu");
        menu = Find<MainMenuManager>();
        audio = SoundController.instance.GetComponent<AudioSource>();
    }

    [Fact]
    public void ChoosingALevelSavesItAndFillsOnlyItsRing()
    {
        // Level 5 is past the three cleared levels. The saved selection reads 3, not 5, and no
        // one-shot plays.
        menu.SelectLevel(5);
        Assert.Equal(3, PlayerPrefs.GetInt("LevelSelected"));
        Assert.Null(audio.lastOneShot);

        menu.SelectLevel(2);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelSelected"));
        Assert.Equal("pencil", audio.lastOneShot.name);
        // Only the chosen level's ring is shown: level 2 is index 1.
        Assert.Equal(new[] { false, true, false, false, false }, menu.levelBtns.Select(b => b.circleImage.gameObject.activeSelf));
        var ring = menu.levelBtns[1].circleImage;
        // The ring fills over time. After 5 steps it is between 0.3 and 0.45, and after 20 steps
        // in all it is full.
        Host.Step(5);
        Assert.InRange(ring.fillAmount, 0.3f, 0.45f);
        Host.Step(15);
        Assert.Equal(1f, ring.fillAmount);
    }

    [Fact]
    public void PanelsOpenAndCloseWithTheirAdHooks()
    {
        // Opening level selection hides the main panel and the cash bar, and going back restores
        // both.
        menu.LevelSelection(true);
        Assert.True(menu.levelSelectionPanel.activeSelf);
        Assert.False(menu.mainMenuPanel.activeSelf || menu.cashParent.activeSelf);
        menu.BackFromLevelSelection();
        Assert.True(menu.mainMenuPanel.activeSelf && menu.cashParent.activeSelf);
        Assert.False(menu.levelSelectionPanel.activeSelf);

        menu.SettingsPanel(true);
        menu.SettingsPanel(false);
        Assert.False(menu.settingsPanel.activeSelf);
        // Single shows that opening and then closing settings logs the analytics event and the ad
        // hook once each, not once per call.
        Assert.Single(Host.Logs, "[analytics] game_settings");
        Assert.Single(Host.Logs, "[ads] OnSettingsScreen");

        menu.ExitPanel(true);
        Assert.True(menu.exitPanel.activeSelf);
        Assert.Contains("[analytics] game_exit", Host.Logs);
        menu.NoExit();
        Assert.False(menu.exitPanel.activeSelf);

        menu.StorePanel(true);
        Assert.True(menu.storePanel.activeSelf);
        // UpdateCashText writes the given amount straight to the label. After these button calls
        // the last one-shot is the click.
        menu.MainMenuPanel(false);
        Assert.False(menu.mainMenuPanel.activeSelf);
        menu.UpdateCashText(55);
        Assert.Equal("55", menu.cashText.text);
        Assert.Equal("click", audio.lastOneShot.name);
        // YesExit ends by requesting that the application quit, which the host records.
        menu.YesExit();
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void PlayLoadsTheIntroOnceThenTheGameplayWithTheChosenLevel()
    {
        // Level 2 is chosen so the gameplay scene can be seen to start at LevelNo 1, one below the
        // chosen number.
        menu.SelectLevel(2);
        // Before any scene changes, the loading screen and its more-games part appear, menu music
        // stops and the loading event is logged.
        menu.LoadGamePlay();
        Assert.True(menu.loadingScreen.activeSelf && menu.moreGamesOnLoadingPart.activeSelf);
        Assert.False(audio.isPlaying);
        Assert.Contains("[analytics] game_loading", Host.Logs);
        // The first play goes to the intro scene and saves HasAnimationPlayed = 1, and the next
        // step reaches gameplay.
        Host.Step();
        Assert.Equal("GameplayAnimation", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("HasAnimationPlayed"));
        Host.Step();
        Assert.Equal(1, Game_Controller.Instance.LevelNo);

        // With HasAnimationPlayed now set, a second play from a reloaded menu skips the intro and
        // goes straight to GameplayNew.
        Load("MainMenu");
        Find<MainMenuManager>().LoadGamePlay();
        Host.Step();
        Assert.Equal("GameplayNew", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RemoveAdsIsAnsweredUnpaidAndTheListenerLeaves()
    {
        // No payment is made, so no RemoveAds key may be written, and the purchase listener must
        // be gone afterwards.
        menu.RemoveAds();
        Assert.False(PlayerPrefs.HasKey("RemoveAds"));
        // The event field is private, so it is read by reflection. A null value means no handler
        // is still attached.
        var listeners = typeof(AdsManager).GetField("OnItemPurchased", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        Assert.Null(listeners.GetValue(AdsManager.Instance));
    }

    [Fact]
    public void LinksOpenTheirPages()
    {
        // Each call opens one page, in call order: the privacy page, this app's store page and the
        // developer page.
        menu.PrivacyPolicy();
        menu.RateUs();
        menu.MoreGamesPanel();
        Assert.Equal(new[] { "https://studio.example/policy.html", "https://play.google.com/store/apps/details?id=com.test.game",
            "https://play.google.com/store/apps/developer?id=Example+Games" }, Host.OpenedUrls);
        Assert.Contains("[analytics] MoreGamesPressed", Host.Logs);
    }
}

public class SoundAndXpTests : Play
{
    SoundController sound;
    AudioSource audio;

    public SoundAndXpTests()
    {
        Load("MainMenu");
        sound = SoundController.instance;
        audio = sound.GetComponent<AudioSource>();
    }

    [Fact]
    public void OneSoundControllerIsKeptAcrossScenes()
    {
        PlayerPrefs.SetInt("Level", 1);
        Load("GameplayNew");
        Assert.Same(sound, SoundController.instance);
        // Exactly one SoundController object exists after the scene change, and it is the one from
        // the menu.
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "SoundController");
        Assert.Equal(0.9f, audio.volume);
    }

    [Fact]
    public void SoundOffSilencesEffectsButNotMusic()
    {
        // setSound(1) turns effects off, as isSoundOn confirms, so all three effect calls stay
        // silent.
        Constants.setSound(1);
        Assert.False(Constants.isSoundOn());
        sound.PlayButtonClick();
        sound.PlayAlertSound();
        sound.PlayGameCompleteSound();
        Assert.Null(audio.lastOneShot);
        // Music is a separate switch, so in-game music still starts and its clip replaces the menu
        // clip.
        sound.StopMusic();
        sound.PlayInGameMusic();
        Assert.True(audio.isPlaying);
        Assert.Equal("game music", audio.clip.name);
    }

    [Fact]
    public void MusicOffSilencesMusicButNotEffects()
    {
        // setMusic(1) turns music off. Neither intro nor menu music plays, though the menu clip is
        // still loaded.
        Constants.setMusic(1);
        sound.StopMusics();
        sound.PlayIntroMusic();
        sound.PlayMainMenuMusic();
        Assert.False(audio.isPlaying);
        sound.StopIntroMusic();
        Assert.Equal("menu music", audio.clip.name);
        // The game over sound follows the music switch, so it is silent while music is off.
        sound.GameOverSound();
        Assert.Null(audio.lastOneShot);

        // Each effect method is paired with the clip it must play. Sound is still on, so every one
        // plays even with music off.
        var effects = new (System.Action play, string clip)[]
        {
            (sound.PlayButtonClick, "click"), (sound.PlayHealthPickUPSound, "health"), (sound.PlaySliencerSound, "silencer"),
            (sound.PlayCheckPointSound, "checkpoint"), (sound.PlayThanksSoliderSound, "thanks"), (sound.PlaySniperShootSound, "sniper"),
            (sound.PlayPunchSound, "punch"), (sound.PlayAlertSound, "alert"),
        };
        foreach (var effect in effects)
        {
            effect.play();
            Assert.Equal(effect.clip, audio.lastOneShot.name);
        }
        // The source volume here stays at 0.8, unlike the 0.9 seen after gameplay loads.
        Assert.Equal(0.8f, audio.volume);
        // The police and game complete sounds choose among several clips, so only the name prefix
        // is checked.
        sound.PlayPolicaManSound();
        Assert.StartsWith("police", audio.lastOneShot.name);
        sound.PlayGameCompleteSound();
        Assert.StartsWith("complete", audio.lastOneShot.name);
    }

    [Fact]
    public void MusicOnPlaysTheGameOverSoundAndStops()
    {
        // With music on, the game over one-shot plays and StopIntroMusic then stops the source.
        sound.GameOverSound();
        Assert.Equal("game over", audio.lastOneShot.name);
        sound.StopIntroMusic();
        Assert.False(audio.isPlaying);
    }

    [Fact]
    public void XpLevelsUpOnceKeepingTheSurplus()
    {
        // Worked case: 200 + 20 = 220, still under the 224 needed at level 1. Adding 600 makes
        // 820, and one level-up subtracts 224, leaving 596 at level 2. Level 2 needs 348, yet no
        // second level-up follows even though 596 exceeds it.
        PlayerPrefs.SetInt("XP", 200);
        Constants.AddXP(20);
        Assert.Equal(220, PlayerPrefs.GetInt("XP"));
        Assert.Equal(224, Constants.GetRequiredXP());
        Constants.AddXP(600);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelXP"));
        Assert.Equal(596, PlayerPrefs.GetInt("XP"));
        Assert.Equal(348, Constants.GetRequiredXP());
    }

    [Fact]
    public void DeletePrefsWipesTheSaveBeforeTheMenuReadsIt()
    {
        PlayerPrefs.SetInt("Cash", 900);
        PlayerPrefs.SetInt("LevelsCleared", 5);
        // Reset and Build rebuild the menu so deletePrefs can be set before its first frame. A
        // normal Load would read the seeded save first.
        Host.Reset();
        Host.Build(() => { Scenes.MainMenu(); Object.FindObjectOfType<MainMenuManager>().deletePrefs = true; });
        Host.Step();
        var menu = Find<MainMenuManager>();
        Assert.Equal("0", menu.cashText.text);
        // Cash reads 0 and only level 1 is open, so the 900 cash and 5 cleared levels were wiped
        // before the menu read them.
        Assert.Equal(new[] { true, false, false, false, false }, menu.levelBtns.Select(b => b.GetComponent<Button>().interactable));
    }
}
