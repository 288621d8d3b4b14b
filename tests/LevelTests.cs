/*
 * Runs Game_Controller through level setup, locks, timers, failure and continues, completion, prop
 * rewards and menu navigation. Most tests load a level through Play's Level helper, sometimes with
 * a callback that edits the level data before the level starts, and reach level N's data at
 * Levels[N - 1]. Assertions read UI texts and panels, PlayerPrefs keys, Time.timeScale and the
 * logs gathered by Host, and Host.Run lets timed effects fire between checks. PlayerPrefs written
 * before Level or Load shape the setup, as with the checkpoint and owned-weapon tests.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

/// <summary>Game_Controller running a level of the example's gameplay scene.</summary>
public class LevelTests : Play
{
    [Fact]
    public void ALevelStartsWithItsGuardsLockTimerAndPlayer()
    {
        // The callback gives level 4 an extra object, a button to hide and a door to open, and
        // moves the player start, so setup can be checked acting on each.
        GameObject extra = null, button = null, door = null;
        PlayerPrefs.SetInt("WeaponPicked", 1);
        Level(4, g =>
        {
            var data = g.Levels[3];
            data.ExtraObjs = new[] { extra = Scenes.Panel("Extra", null) };
            data.Btns_ToTurnOff = new[] { button = Scenes.Panel("Button", null, true) };
            data.DoorstoBeOpened = new[] { door = Scenes.Make("Door", null, typeof(Animator), typeof(NavMeshObstacle)) };
            door.GetComponent<Animator>().enabled = false;
            data.E_NotAlert = 1;
            data.PlayerStartPosition.transform.position = new Vector3(2f, 0f, 1f);
        });
        // Text 1 shows the level number, extra objects turn on, listed buttons turn off, and the
        // lock changer is named LockPickUp and placed at the lock-pick door.
        Assert.Equal("4", gc.GameUI_Texts[1].text);
        Assert.Equal("2", gc.T_E.text);
        Assert.True(extra.activeSelf);
        Assert.False(button.activeSelf);
        Assert.True(gc.Lock_Scene_Changer.activeSelf);
        Assert.Equal("LockPickUp", gc.Lock_Scene_Changer.name);
        Assert.Equal(gc.Levels[3].LockPickUp_Door.transform.position, gc.Lock_Scene_Changer.transform.position);
        Assert.Equal(0.02f, RenderSettings.fogDensity);
        // Level 4 spawns an unarmed idle guard and a pistol guard walking the level's second move
        // positions, with only the first flagged First_Enemy.
        Assert.Equal(new[] { EnemyCommonBehaviour.State.Unarmed, EnemyCommonBehaviour.State.Pistol }, guards.Select(e => e.EnemyType));
        Assert.Equal(new[] { Enemy_Behaviour.Enemy_StartState.Idle, Enemy_Behaviour.Enemy_StartState.Walk2D }, guards.Select(e => e.StartState));
        Assert.Equal(gc.Levels[3].E_Pos[1].Move_Pos, guards[1].Enemy_Destinations);
        Assert.Equal(new[] { true, false }, guards.Select(e => e.First_Enemy));
        Assert.True(guards.All(e => e.Enemy_E.activeSelf));
        Assert.True(gc.Levels[3].Tip.activeSelf && gc.WC_Btn.activeSelf);
        Assert.False(gc.Stealth_Btn.activeSelf);
        Assert.Equal(new Vector3(2f, 0f, 1f), Player.transform.position);
        Assert.False(gc.Mission_Des.activeSelf);

        // The mission description and door animator start by 0.5 seconds, but door carving only
        // begins by 2 seconds.
        Host.Run(0.5f);
        Assert.True(gc.Mission_Des.activeSelf && door.GetComponent<Animator>().enabled);
        Assert.False(door.GetComponent<NavMeshObstacle>().carving);
        Host.Run(1.5f);
        Assert.True(door.GetComponent<NavMeshObstacle>().carving && door.GetComponent<NavMeshObstacle>().carveOnlyStationary);
        Assert.Equal(new[] { false, true, false }, gc.PlayerBody.Select(b => b.activeSelf));
        Assert.True(gc.FirstLevelDoor.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void TheFirstTutorialLevelCountsItsGuardsAsDown()
    {
        // Level 1 sets Enemies_Killed at once and hides the first guard's marker; its first-level
        // door animator is off after 2.1 seconds.
        Level(1);
        Assert.True(gc.Enemies_Killed);
        Assert.Equal(new[] { false, true }, guards.Select(e => e.Enemy_E.activeSelf));
        Host.Run(2.1f);
        Assert.False(gc.FirstLevelDoor.GetComponent<Animator>().enabled);
        Assert.Equal(new[] { false, true, false }, gc.PlayerBody.Select(b => b.activeSelf));
    }

    [Fact]
    public void AMissionTwoLevelStartsAtAReachedCheckpointWithItsPlayerType()
    {
        // In mission 2 Level(1) reports LevelNo 20; the callback pads Levels with 16 copies of
        // level 0, places a checkpoint and makes a handler choose the thief player type.
        Action<Game_Controller> mission2 = g =>
        {
            Singleton<GameController>.Instance.SelectedMission = 2;
            g.Levels = g.Levels.Concat(Enumerable.Repeat(g.Levels[0], 16)).ToArray();
            g.Levels[0].checkPointPosition = Scenes.At("CheckPointPos", 9f, 9f);
            Scenes.Make<FurtherLevelHandler>("Handler").playerType = FurtherLevelHandler.PlayerType.thief;
        };
        Level(1, mission2);
        Assert.Equal(20, gc.LevelNo);
        Assert.Equal("1", gc.GameUI_Texts[1].text);
        Assert.Equal(Vector3.zero, Player.transform.position);
        Assert.True(gc.checkPointObj.activeSelf);
        Assert.True(guards[0].isMainEnemy);
        // Reaching the checkpoint stores the string true under checkPoint_20, keyed by the
        // mission-adjusted level number.
        gc.ReachedAtCheckPoint();
        Assert.Equal("true", PlayerPrefs.GetString("checkPoint_20"));

        // After Host.Reset and Scenes.Register the flag is written before the second load, which
        // starts the player at (9,0,9), hides the checkpoint object and picks PlayerBody index 0.
        Host.Reset();
        Scenes.Register();
        PlayerPrefs.SetString("checkPoint_20", "true");
        Level(1, mission2);
        Assert.Equal(new Vector3(9f, 0f, 9f), Player.transform.position);
        Assert.False(gc.checkPointObj.activeSelf);
        Host.Run(1f);
        Assert.Equal(new[] { true, false, false }, gc.PlayerBody.Select(b => b.activeSelf));
    }

    [Fact]
    public void LocksArePlacedInTurnAndTheLastCompletesTheLevel()
    {
        Level(4, g =>
        {
            // Level 4 gets a passcode second lock with its door, laptop and pickup door, giving
            // the lock sequence a next step.
            g.Levels[3].Sec_Lock = Game_Controller.Level_Design.Lock_Term.Passcode;
            g.Levels[3].Passcode_Door = Scenes.At("PassDoor", 7f, 7f, null, typeof(Animator));
            g.Levels[3].Laptop_Access = Scenes.At("Laptop", 1f, 2f);
            g.Levels[3].Door_forPickuP = Scenes.Make("PickDoor", null, typeof(Animator));
        });
        // Player_Lock_Rot stops the guards' animators; Call_LockAgain switches the changer to
        // Passcode, shows the locator and continue panel and hides the joypad, and
        // Close_ContinuePanel restores them.
        gc.Player_Lock_Rot("P");
        Assert.True(guards.All(e => !e.GetComponent<Animator>().enabled));
        gc.Call_LockAgain();
        Assert.Equal("Passcode", gc.Lock_Scene_Changer.name);
        Assert.True(gc.Locator.activeSelf && gc.Continue_Panel.activeSelf);
        Assert.False(gc.JoyPad.activeSelf);
        gc.Close_ContinuePanel();
        Assert.True(guards.All(e => e.GetComponent<Animator>().enabled));
        Assert.True(gc.JoyPad.activeSelf && gc.Gameplay_Panel.activeSelf);

        // With Enemies_Killed set the next Call_LockAgain completes the level; the gameplay panel
        // holds until between 4.4 and 4.6 seconds, when the completion animation replaces it.
        gc.Enemies_Killed = true;
        gc.Call_LockAgain();
        Assert.True(gc.Levels[3].GameComplete_Chk);
        Host.Run(4.4f);
        Assert.True(gc.Gameplay_Panel.activeSelf);
        Host.Run(0.2f);
        Assert.False(gc.Gameplay_Panel.activeSelf);
        Assert.True(gc.GC_Anim.activeSelf);

        gc.Open_PickUPDoor();
        gc.Open_PassDoor();
        Assert.True(gc.Levels[3].Door_forPickuP.GetComponent<Animator>().enabled && gc.Levels[3].Passcode_Door.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void TheTimerAlertsTheGuardsThenFailsTheLevel()
    {
        // A 21 second timer shows 20 Secs at start; about a second in, all guards are alerted and
        // the alarm runs, the backup message appears once time is spent, and failure freezes time
        // 2 seconds later.
        Level(4, g => g.Levels[3].Timer = 21f);
        Assert.Equal("20 Secs", gc.GameUI_Texts[3].text);
        Host.Run(1.1f);
        Assert.True(guards.All(e => e.Alert_Chk));
        Assert.True(gc.GameUI_Texts[3].GetComponent<Animator>().enabled && gc.GetComponent<AudioSource>().enabled && gc.Alarm_Chk);
        Host.Run(21f);
        Assert.Equal("YOU CAN'T ESCAPE NOW,THEIR BACKUP IS HERE.", gc.GO_Msg.text);
        Host.Run(2.1f);
        Assert.True(gc.Lvl_Failed.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        gc.Continue();
        Host.Run(103.1f);
        Assert.True(gc.Lvl_Failed.activeSelf);
    }

    [Fact]
    public void TheLockPickTimerRunsOutOnThePin()
    {
        // With 2 seconds to pick, the lock text counts down and the alarm starts; when time runs
        // out the pin is marked false, and the failure that follows hides the lock.
        Level(4, g => g.Levels[3].Door_LockPick_Time = 2f);
        gc.Lk = Scenes.Make("Lock");
        gc.F_Lock = Scenes.Make<Moving_Pin>("Pin").gameObject;
        Host.Run(0.5f);
        Assert.Equal("Remaining Time : 1", gc.Lock_Txt.text);
        Assert.True(gc.Alarm_Chk);
        Host.Run(2.6f);
        Assert.True(gc.F_Lock.GetComponent<Moving_Pin>().False_Lock && gc.Lock_Chk);
        Host.Run(2.1f);
        Assert.True(gc.Lvl_Failed.activeSelf);
        Assert.False(gc.Lk.activeSelf);
    }

    [Fact]
    public void AKillThatIsNotTheLastDropsAndCounts()
    {
        // Killing the pistol guard while another remains sets the count to 1, drops a pistol one
        // unit above it turned 90 degrees on z, removes it from the indicator's list, leaves
        // Enemies_Killed false and destroys it after 1.6 seconds.
        Level(4);
        var pistolGuard = guards[1];
        GameManager.Instance.EnemyKilled(pistolGuard.gameObject);
        Assert.Equal("1", gc.GameUI_Texts[0].text);
        var drop = GameObject.Find("Pistol(Clone)");
        Assert.Equal(pistolGuard.transform.position + new Vector3(0f, 1f, 0f), drop.transform.position);
        Assert.Equal(90f, drop.transform.eulerAngles.z, 3);
        Assert.DoesNotContain(pistolGuard.gameObject, gc.indicat.GetComponent<Indicator>().Enemies);
        Assert.False(gc.Enemies_Killed);
        Host.Run(1.6f);
        Assert.True(pistolGuard == null);
    }

    [Fact]
    public void TheGenericDropComesWhenTheWeaponIsOwned()
    {
        // With Weapon set to 2 the kill drops money instead of a pistol.
        PlayerPrefs.SetInt("Weapon", 2);
        Level(4);
        GameManager.Instance.EnemyKilled(guards[1].gameObject);
        Assert.Null(GameObject.Find("Pistol(Clone)"));
        Assert.NotNull(GameObject.Find("Money(Clone)"));
    }

    [Fact]
    public void TheLastKillCompletesTheLevel()
    {
        // After both kills the count reads 0, exactly one DO-tagged object exists, and with
        // GameComplete_Chk set the completion animation appears between 2.9 and 3.1 seconds.
        Level(4, g => g.Levels[3].GameComplete_Chk = true);
        GameManager.Instance.EnemyKilled(guards[0].gameObject);
        GameManager.Instance.EnemyKilled(guards[1].gameObject);
        Assert.Equal("0", gc.GameUI_Texts[0].text);
        Assert.Single(GameObject.FindGameObjectsWithTag("DO"));
        Assert.True(gc.Enemies_Killed);
        Host.Run(2.9f);
        Assert.False(gc.GC_Anim.activeSelf);
        Host.Run(0.2f);
        Assert.True(gc.GC_Anim.activeSelf);
    }

    [Fact]
    public void LevelCompleteNeedsItsFlag()
    {
        // Without GameComplete_Chk, Level_Complete shows neither panel and gameplay goes on.
        Level(4);
        gc.Level_Complete();
        Host.Run(1.1f);
        Assert.False(gc.Lvl_Completed.activeSelf || gc.GC_Anim.activeSelf);
        Assert.True(gc.Gameplay_Panel.activeSelf);
    }

    [Fact]
    public void LevelCompleteShowsThePanelUnlocksAndFreezes()
    {
        // Completing level 3 hides gameplay and audio and clears the joystick area; a second later
        // the panel shows with UnlockedLevels at 4, and three seconds on the analytics log,
        // rate-us panel, frozen time and Menu_Num 1 follow.
        Level(3);
        Host.Run(1f);
        gc.GameCompleteOfNewLevels();
        Assert.False(gc.Gameplay_Panel.activeSelf || gc.GetComponent<AudioSource>().enabled);
        Assert.Equal(0f, gc.JoyPad.GetComponent<EasyJoystick>().areaColor.a);
        Host.Run(1f);
        Assert.True(gc.Lvl_Completed.activeSelf);
        Assert.False(gc.GC_Anim.activeSelf);
        Assert.Equal("2 Secs", gc.T.text);
        Assert.InRange(int.Parse(gc.Acc.text.TrimEnd('%')), 70, 89);
        Assert.Equal(4, PlayerPrefs.GetInt("UnlockedLevels"));
        Host.Run(3f);
        Assert.Contains("[analytics] Level_3_Completed", Host.Logs);
        Assert.True(AdsManager.Instance.rateUsPanel.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, Game_Controller.Menu_Num);
        // MenuBtn after completion writes Gameplay_Check 1, whereas from a running level it writes
        // 0.
        gc.MenuBtn();
        Assert.Equal(1, PlayerPrefs.GetInt("Gameplay_Check"));
    }

    [Fact]
    public void TheTwentiethStageOpensMissionTwo()
    {
        Level(1);
        // Being on stage 19 of 20 levels makes completion set the Once pref to 1.
        gc.LevelNo = 19;
        gc.Levels = Enumerable.Repeat(gc.Levels[0], 20).ToArray();
        gc.GameCompleteOfNewLevels();
        Assert.Equal(1, PlayerPrefs.GetInt("Once"));
    }

    [Fact]
    public void PauseResumeRestartAndMenu()
    {
        // The scene is loaded directly rather than through Level, with level 2 chosen by the pref.
        PlayerPrefs.SetInt("Level", 2);
        Load("GameplayNew");
        gc = Game_Controller.Instance;
        gc.Level_Paused();
        Assert.True(gc.Lvl_Paused.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        gc.ResumeBtn();
        Assert.True(gc.Gameplay_Panel.activeSelf);
        Assert.False(gc.Lvl_Paused.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // RestartBtn reloads GameplayNew with a new controller two steps later; MenuBtn1 sets
        // removeads, and MenuBtn writes Gameplay_Check 0 and opens the main menu on the next step.
        gc.RestartBtn();
        Host.Step(2);
        Assert.NotSame(gc, Game_Controller.Instance);
        Assert.Equal("GameplayNew", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Game_Controller.Instance.MenuBtn1();
        Assert.True(Game_Controller.removeads);
        Game_Controller.Instance.MenuBtn();
        Assert.Equal(0, PlayerPrefs.GetInt("Gameplay_Check", 5));
        Host.Step();
        Assert.NotNull(Find<MainMenuManager>());
    }

    [Fact]
    public void FailingShowsThePanelOnceAndContinueRevives()
    {
        Level(4, g => g.Levels[3].Timer = 50f);
        Host.Run(1f);
        PlayerPrefs.SetInt("Cash", 600);
        PlayerPrefs.SetInt("XP", 112);
        // The second Level_GameOver call changes nothing: the CAM message stays and the fail ad
        // event is logged once.
        gc.Level_GameOver("CAM");
        gc.Level_GameOver("TIME");
        Assert.Equal("THEIR SECURITY CAMERAS DETECTED YOU!,YOU CAN'T HIDE NOW.", gc.GO_Msg.text);
        Assert.Single(Host.Logs, "[ads] OnGameFail");
        Host.Run(2f);
        Assert.True(gc.Lvl_Failed.activeSelf);
        Assert.Equal(0.5f, gc.Xp_Img.fillAmount);
        // Continuing with cash takes 500, from 600 to 100, and offers continue button 2; Continue
        // revives the player at 50 health, restores time and shows 99 Secs a second later.
        gc.Cash_Continue_Btn();
        Assert.Equal(100, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("PRESS CONTINUE BUTTON TO RETURN TO GAME", gc.Msg_Txt.text);
        Assert.True(gc.ContinueBtns[2].activeSelf);
        Player.HealthValue = 0;
        gc.Continue();
        Assert.Equal(50f, Player.HealthValue);
        Assert.False(gc.Lvl_Failed.activeSelf || gc.ContinueBtns[2].activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Host.Run(1f);
        Assert.Equal("99 Secs", gc.GameUI_Texts[3].text);

        // Two 50 damage hits kill the revived player, and this second failure logs the ad event
        // again.
        Player.Damage(50f);
        Player.Damage(50f);
        Host.Run(2f);
        Assert.True(Player.PlayerDead && gc.Lvl_Failed.activeSelf);
        Assert.Equal(2, Host.Logs.Count(l => l == "[ads] OnGameFail"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void ContinuingWithTooLittleCashIsRefused()
    {
        Level(4);
        // 499 is one short of the 500 cost, so cash is unchanged, the refusal message shows and
        // neither continue button appears; the video route then offers button 2 and hides button
        // 0.
        PlayerPrefs.SetInt("Cash", 499);
        gc.Cash_Continue_Btn();
        Assert.Equal(499, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("SORRY,NOT ENOUGH CASH!", gc.Msg_Txt.text);
        Assert.False(gc.ContinueBtns[1].activeSelf || gc.ContinueBtns[2].activeSelf);
        gc.Vid_Continue_Btn();
        Assert.True(gc.ContinueBtns[2].activeSelf);
        Assert.False(gc.ContinueBtns[0].activeSelf);
    }

    [Fact]
    public void PasscodesAreShownTwiceWithOneOfThemTheCode()
    {
        Level(4);
        // Six passcode texts hold three codes shown twice, each from 1111 to 9998 and one of them
        // PassCode; the message hides after about 3 seconds.
        gc.Get_Codes();
        var codes = gc.Passcode_Texts.Select(t => int.Parse(t.text)).ToArray();
        Assert.Equal(codes.Take(3), codes.Skip(3));
        Assert.All(codes, c => Assert.InRange(c, 1111, 9998));
        Assert.Contains(gc.PassCode, codes);
        Assert.True(gc.PC_Msg.activeSelf && gc.FoundCode_Chk);
        Host.Run(3.1f);
        Assert.False(gc.PC_Msg.activeSelf);
    }

    [Fact]
    public void APropsBoxGivesCashOrHealthForAVideo()
    {
        Level(4);
        var box = Scenes.Make("Box", null, typeof(PropsPickUp));
        box.GetComponent<PropsPickUp>().DiaText = Scenes.Make<Text>("DiaText");
        // Touching a cash box hides it and opens the props dialog with time frozen; the rewarded
        // video adds 100 cash and restores time and joystick alpha.
        box.SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());
        Assert.Equal("Watch vedio and get Cash in the box you collected...", box.GetComponent<PropsPickUp>().DiaText.text);
        Assert.False(box.activeSelf);
        Assert.True(gc.PropsDia.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        gc.PropsRewardedVedio();
        Assert.Equal(100, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, gc.JoyPad.GetComponent<EasyJoystick>().touchColor.a);

        // PropsDiaCall registers its object as PropPup, and a health reward lifts health from 30
        // to 100 with text 100%; DoubleReward then leaves cash at 600.
        var caller = Scenes.Make("HealthBox", null, typeof(PropsPickUp), typeof(PropsDiaCall));
        caller.GetComponent<PropsPickUp>().propType = Props.health;
        caller.GetComponent<PropsPickUp>().DiaText = box.GetComponent<PropsPickUp>().DiaText;
        caller.GetComponent<PropsDiaCall>().GC = gc;
        caller.GetComponent<PropsDiaCall>().SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());
        Assert.Same(caller, gc.PropPup);
        Assert.Equal("Watch vedio and get Health in the box you collected...", box.GetComponent<PropsPickUp>().DiaText.text);
        Player.HealthValue = 30;
        gc.PropsRewardedVedio();
        Assert.Equal(100f, Player.HealthValue);
        Assert.Equal("100%", gc.GameUI_Texts[2].text);
        gc.CancelDia();
        Assert.False(gc.PropsDia.activeSelf);
        gc.DoubleReward();
        Assert.Equal(600, PlayerPrefs.GetInt("Cash"));
    }

    [Fact]
    public void TipsAndMessagesShowForTheirTime()
    {
        Level(4);
        // The cash message hides by 1.6 seconds, the stealth image by 6.1 and the tip by 7.6, a
        // second Show_Tip stays hidden, and alerting cruisers disables their colliders.
        gc.P_Cruiser = new[] { Scenes.Make("Cruiser", null, typeof(Enemy_FrontView), typeof(BoxCollider)) };
        gc.Show_Tip();
        gc.StealthTip();
        gc.Cash_Picked();
        gc.Alert_AllCrusiers();
        Assert.True(gc.TipText.activeSelf && gc.Stealth_TImages[0].activeSelf && gc.Cash_Msg.activeSelf);
        Assert.False(gc.P_Cruiser[0].GetComponent<BoxCollider>().enabled);
        Host.Run(1.6f);
        Assert.False(gc.Cash_Msg.activeSelf);
        Host.Run(4.5f);
        Assert.False(gc.Stealth_TImages[0].activeSelf);
        Host.Run(1.5f);
        Assert.False(gc.TipText.activeSelf);
        gc.Show_Tip();
        Assert.False(gc.TipText.activeSelf);
        gc.Count_Health(42f);
        Assert.Equal("42%", gc.GameUI_Texts[2].text);
    }
}
