/*
 * Checks the second menu set: UIScreensHandler switching numbered screens, LevelSelectionUI
 * unlocking mission stages, ExitUIController, the rate-us popup, info panels and the
 * DynamicHorizontalSlider item list. The constructor saves cash, XP and level, then builds the
 * menu by hand through Menu. Menu wires the map and exit panel to the screen handler's shared
 * Objs_toShow object and makes the slider's item template. The map and slider set themselves up
 * when enabled, so tests write PlayerPrefs first and then activate them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The second menu set: screens, the mission map, the exit screen and the scrolling list.</summary>
public class MissionMapTests : Play
{
    UIScreensHandler screens;
    LevelSelectionUI map;
    ExitUIController exit;
    DynamicHorizontalSlider slider;

    public MissionMapTests()
    {
        PlayerPrefs.SetInt("Cash", 300);
        PlayerPrefs.SetInt("XP", 112);
        PlayerPrefs.SetInt("Level", 2);
        // Build uses Menu as the scene contents, and the step runs their first frame, so the
        // screen handler has read the saved cash and XP.
        Host.Build(Menu);
        Host.Step();
    }

    /// <summary>The menu scene of this set, as its scene file would hold it.</summary>
    void Menu()
    {
        Scenes.Managers();
        screens = Scenes.Make<UIScreensHandler>("Screens");
        // Eight screens are made and only screen 0 starts active. Tests refer to screens by these
        // indices.
        screens.allScreens = Enumerable.Range(0, 8).Select(i => Scenes.Panel("Screen" + i, null, i == 0)).ToList();
        screens.Objs_toShow = Scenes.Panel("ObjsToShow", null, true);
        screens.Score_Txt = Scenes.Make<Text>("Score");
        screens.XP_IMG = Scenes.Make<Image>("Xp");

        map = Scenes.Panel("MissionMap", null).AddComponent<LevelSelectionUI>();
        map.stagesArray = new GameObject[20];
        map.SB = new Button[20];
        // Each of the 20 stages is a button with a disabled Animator, a Highlight panel as its
        // first child and a Lock child. stagesArray holds the locks and SB the buttons, all
        // starting non-interactable.
        for (int i = 0; i < 20; i++)
        {
            var stage = Scenes.Make("Stage" + (i + 1), map.transform, typeof(Button), typeof(Animator));
            stage.GetComponent<Animator>().enabled = false;
            Scenes.Panel("Highlight", stage.transform);
            map.stagesArray[i] = Scenes.Make("Lock", stage.transform);
            map.SB[i] = stage.GetComponent<Button>();
            map.SB[i].interactable = false;
        }
        map.RewardPanel = Scenes.Panel("Reward", null);
        map.LevelUp = Scenes.Panel("LevelUp", null);
        map.Objs_toShow = screens.Objs_toShow;

        exit = Scenes.Make<ExitUIController>("ExitPanel");
        exit.Objs_toShow = screens.Objs_toShow;

        var content = Scenes.Make("Content", null, typeof(RectTransform)).GetComponent<RectTransform>();
        var item = Scenes.Panel("Item", null);
        item.AddComponent<RectTransform>();
        var scroll = item.AddComponent<ScrollItem>();
        scroll.indexText = Scenes.Make<Text>("Label", item.transform);
        slider = Scenes.Panel("Slider", null).AddComponent<DynamicHorizontalSlider>();
        slider.noOfItems = 4;
        // The item becomes a prefab that the slider clones noOfItems = 4 times into content.
        slider.item = Host.Prefab(item);
        slider.scrollContent = content;
        scroll.dynamicScrollView = slider;
    }

    /// <summary>
    /// A stage's highlight is the first child of the lock's parent button. Stage numbers passed in
    /// here are 1-based.
    /// </summary>
    bool Highlighted(int stage) { return map.stagesArray[stage - 1].transform.parent.GetChild(0).gameObject.activeSelf; }

    [Fact]
    public void ScreensStartWithSavedCashAndSwitch()
    {
        Assert.Equal("300", screens.Score_Txt.text);
        // 112 of the 224 XP needed at level 1 gives a half-filled bar.
        Assert.Equal(0.5f, screens.XP_IMG.fillAmount);
        Assert.True(SoundController.instance.GetComponent<AudioSource>().isPlaying);
        screens.setScreen(3);
        Assert.False(screens.allScreens[0].activeSelf);
        Assert.True(screens.allScreens[3].activeSelf);
        // After Check_Status, screenId matches the screen that setScreen opened.
        screens.Check_Status();
        Assert.Equal(3, screens.screenId);
    }

    [Fact]
    public void EscapeGoesBackAsTheTableSays()
    {
        // Escape on screen 0 opens screen 4, hides Objs_toShow and fires the exit ad hook. The
        // table then gives the back target from screens 2, 5 and 7; screen 5 stays where it is.
        // Each of these also shows Objs_toShow again.
        Host.Press(KeyCode.Escape);
        Host.Step();
        Assert.Equal(4, screens.screenId);
        Assert.False(screens.Objs_toShow.activeSelf);
        Assert.Contains("[ads] OnExitScreen", Host.Logs);
        foreach (var (from, to) in new[] { (2, 1), (5, 5), (7, 0) })
        {
            screens.setScreen(from);
            Host.Press(KeyCode.Escape);
            Host.Step();
            Assert.Equal(to, screens.screenId);
            Assert.True(screens.Objs_toShow.activeSelf);
        }
    }

    [Fact]
    public void ComingBackFromGameplayOpensTheMissions()
    {
        // Scene registers Menu as MainMenu so that leaving gameplay rebuilds this menu.
        Host.Scene("MainMenu", Menu);
        PlayerPrefs.SetInt("Level", 3);
        PlayerPrefs.SetInt("UnlockedLevels", 5);
        Load("GameplayNew");
        // Completing the level and waiting 4 seconds lets the completion run before MenuBtn. Two
        // steps later the missions screen (1) is open, and UnlockedLevels is still 5, not lowered
        // by finishing level 3.
        Game_Controller.Instance.GameCompleteOfNewLevels();
        Host.Run(4f);
        Game_Controller.Instance.MenuBtn();
        Host.Step(2);
        Assert.Equal(1, screens.screenId);
        Assert.True(screens.allScreens[1].activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt("UnlockedLevels"));
    }

    [Fact]
    public void TheMapUnlocksStagesUpToTheSavedOne()
    {
        // With three levels unlocked, stages 1 to 3 can be pressed and have no lock, and stage 4
        // keeps its lock. Only the newest stage, index 2, animates.
        PlayerPrefs.SetInt("UnlockedLevels", 3);
        map.gameObject.SetActive(true);
        Assert.Equal(new[] { true, true, true, false }, map.SB.Take(4).Select(b => b.interactable));
        Assert.Equal(new[] { false, false, false, true }, map.stagesArray.Take(4).Select(s => s.activeSelf));
        Assert.True(map.SB[2].GetComponent<Animator>().enabled);
        Assert.False(map.SB[1].GetComponent<Animator>().enabled);

        // Clicking locked stage 5 changes nothing. Clicking stage 2 saves Level 2, opens the
        // reward panel and highlights only stage 2.
        map.LevelClicked(5);
        Assert.False(map.RewardPanel.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        map.LevelClicked(2);
        Assert.True(map.RewardPanel.activeSelf);
        Assert.Equal(new[] { false, true, false }, new[] { 1, 2, 3 }.Select(Highlighted));

        // BackClicked returns to screen 1 and clears the reward panel and highlight, and OpenStore
        // goes to screen 6.
        map.BackClicked();
        Assert.Equal(1, screens.screenId);
        Assert.False(map.RewardPanel.activeSelf || Highlighted(2));
        map.OpenStore();
        Assert.Equal(6, screens.screenId);
        map.OpenLevelCompletepanel();
        Assert.True(map.LevelUp.activeSelf);
        // Turning the map off and on reruns its unlock pass, and stage 3 stays unlocked.
        map.gameObject.SetActive(false);
        map.gameObject.SetActive(true);
        Assert.False(map.stagesArray[2].activeSelf);
    }

    [Fact]
    public void EveryStageOpensOnceMissionTwoIsOpen()
    {
        // With Once = 1, GameController reports 2 unlocked missions, and every one of the 20
        // stages becomes interactable.
        PlayerPrefs.SetInt("Once", 1);
        map.gameObject.SetActive(true);
        Assert.Equal(2, Singleton<GameController>.Instance.getUnlockedMissions());
        Assert.All(map.SB, b => Assert.True(b.interactable));
    }

    [Fact]
    public void StartLoadsTheIntroFirstThenTheGameplay()
    {
        map.gameObject.SetActive(true);
        // Start switches to screen 5, hides Objs_toShow and logs the start event. The next step
        // loads the intro scene and saves CutScene = 1.
        map.startClicked();
        Assert.Equal(5, screens.screenId);
        Assert.False(screens.Objs_toShow.activeSelf);
        Assert.Contains("[analytics] GamePlay_Started", Host.Logs);
        Host.Step();
        Assert.Equal("GameplayAnimation", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("CutScene"));
    }

    [Fact]
    public void ExitScreenQuitsCancelsAndOpensPages()
    {
        // YesPressed quits and sets Gameplay_Check to 0. Reading with a default of 5 shows that
        // the key was really written.
        exit.YesPressed();
        Assert.True(Host.QuitRequested);
        Assert.Equal(0, PlayerPrefs.GetInt("Gameplay_Check", 5));
        screens.setScreen(4);
        screens.Objs_toShow.SetActive(false);
        // Cancel returns to screen 0 and shows Objs_toShow again. Game2 opens one store page, and
        // an unknown name opens nothing.
        exit.ExitClicked("Cancel");
        Assert.Equal(0, screens.screenId);
        Assert.True(screens.Objs_toShow.activeSelf);
        exit.ExitClicked("Game2");
        exit.ExitClicked("Nothing");
        Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.example.game2" }, Host.OpenedUrls);
        // The coder button pays only on its twentieth press. After 19 presses cash is still 300,
        // and the next press adds 5000.
        for (int i = 0; i < 19; i++) exit.CoderButtonPress();
        Assert.Equal(300, PlayerPrefs.GetInt("Cash"));
        exit.CoderButtonPress();
        Assert.Equal(5300, PlayerPrefs.GetInt("Cash"));
        // NoPressed destroys the exit panel after a short delay, so 0.2 s later the Unity object
        // compares equal to null.
        exit.NoPressed();
        Host.Run(0.2f);
        Assert.True(exit == null);
    }

    [Fact]
    public void RateUsPopupShowsUntilRated()
    {
        var popup = AdsManager.Instance.rateUsPanel;
        // The popup keeps showing until RatePress. RatePress opens this app's store page, built
        // from the identifier set just before it, and the next ShowRateUsPopUp leaves the popup
        // hidden.
        AdsManager.Instance.ShowRateUsPopUp();
        Assert.True(popup.gameObject.activeSelf);
        popup.ClosePress();
        Assert.False(popup.gameObject.activeSelf);
        Application.identifier = "com.test.game";
        popup.RatePress();
        Assert.Equal("https://play.google.com/store/apps/details?id=com.test.game", Host.OpenedUrls.Single());
        AdsManager.Instance.ShowRateUsPopUp();
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void InfoPanelsClose()
    {
        // Both panels are built bare, and closing each one deactivates its object.
        var info = Scenes.Make<InAppInfo>("Info");
        var video = Scenes.Make<NoVideoPanel>("NoVideo");
        info.Close();
        video.ClosePanel();
        Assert.False(info.gameObject.activeSelf || video.gameObject.activeSelf);
    }

    [Fact]
    public void TheListBuildsItsItemsAndRemovesOne()
    {
        slider.gameObject.SetActive(true);
        var content = slider.scrollContent.transform;
        // Enabling the slider fills content with four items labelled 1 to 4.
        Assert.Equal(new[] { "1", "2", "3", "4" }, Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<ScrollItem>().indexText.text));
        Host.Step();
        // Re-enabling adds no second set of items, and content is 600 wide. Removing the second
        // item leaves three children and a width of 400, 200 less per item.
        slider.gameObject.SetActive(false);
        slider.gameObject.SetActive(true);
        Assert.Equal(600f, slider.scrollContent.sizeDelta.x);
        content.GetChild(1).GetComponent<ScrollItem>().OnRemoveMe();
        Assert.Equal(3, content.childCount);
        Assert.Equal(400f, slider.scrollContent.sizeDelta.x);
    }
}

public class MissionTwoTests : Play
{
    [Fact]
    public void TheMainEnemyDeathFinishesTheLevelThroughItsHandler()
    {
        PlayerPrefs.SetInt("Level", 1);
        Load("GameplayNew");
        Scenes.Make<FurtherLevelHandler>("LevelHandler");
        Assert.NotNull(Singleton<GameController>.Instance.levelHandler);
        var guard = GameObject.FindGameObjectWithTag("Enemy").GetComponent<Enemy_Behaviour>();
        guard.isMainEnemy = true;
        guard.Destroy_Assinated();
        Assert.True(Game_Controller.Instance.Levels[0].GameComplete_Chk);
        Host.Run(1.1f);
        Assert.True(Game_Controller.Instance.Lvl_Completed.activeSelf);
    }
}
