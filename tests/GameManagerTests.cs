/*
 * Loads the example's level 4 through the Play base, then calls GameManager and the scripts around
 * it, either directly or through SendMessage with a collider argument. Each test checks the UI
 * buttons, texts and panels, PlayerPrefs and the manager's fields.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>GameManager and the newer scripts that call it, in the example's level 4.</summary>
public class GameManagerTests : Play
{
    GameManager gm;
    GameObject body;

    /// <summary>
    /// xUnit builds a new instance for every test, so Level(4) runs again before each one.
    /// </summary>
    public GameManagerTests()
    {
        Level(4);
        gm = GameManager.Instance;
        body = Player.GetComponentInChildren<PlayerController>().gameObject;
    }

    /// <summary>
    /// Looks the button up by object name in uiManager.buttons; a name that is not in the array
    /// gives null.
    /// </summary>
    GameObject Button(string name) { return System.Array.Find(gm.uiManager.buttons, b => b.name == name); }

    GameObject OnLayer(string name, string layer)
    {
        var go = Scenes.Make(name, null, typeof(BoxCollider));
        // NameToLayer gives custom names such as Lock or System the next free number from 8 up on
        // first use.
        go.layer = LayerMask.NameToLayer(layer);
        return go;
    }

    LevelTipsEventHandler Tip(int index, string message)
    {
        var tip = Scenes.Make<LevelTipsEventHandler>("Tip" + index);
        tip.tipIndex = index;
        tip.message = message;
        return tip;
    }

    [Fact]
    public void AnUnlockForThisLockSwitchesItsParts()
    {
        var door = Scenes.Make("Door", null, typeof(Animator), typeof(LockObjectType));
        var doorLock = door.GetComponent<LockObjectType>();
        doorLock.lockIndex = 1; doorLock.levelToUseIn = 3; doorLock.hasMeshRenderer = true; doorLock.giveBasicControls = true; doorLock.showTip = true;
        doorLock.objectsToHandle = new Behaviour[] { door.GetComponent<Animator>() };
        var cam = Scenes.Make("Camera", door.transform, typeof(CameraDetector), typeof(MeshRenderer));
        var gate = Scenes.Make("Gate", null, typeof(Animator), typeof(LockObjectType)).GetComponent<LockObjectType>();
        gate.lockIndex = 1; gate.levelToUseIn = 3; gate.hasDoorAnimator = true;
        gate.objectsToHandle = new Behaviour[] { gate.GetComponent<Animator>() };
        var tip = Tip(0, "Find the keys");
        Host.Step();

        // First a wrong lock index, then the right index with the wrong level: neither may touch
        // the parts, so both stay enabled.
        gm.unlockObject(2, false, 3);
        gm.unlockObject(1, false, 4);
        Assert.True(door.GetComponent<Animator>().enabled && cam.GetComponent<MeshRenderer>().enabled);
        // The matching lock and level switch off the door's animator and the child camera's
        // renderer and leave the gate's animator on. giveBasicControls and showTip bring up the
        // controls button and tip 0.
        gm.unlockObject(1, false, 3);
        Assert.False(door.GetComponent<Animator>().enabled || cam.GetComponent<MeshRenderer>().enabled);
        Assert.True(gate.GetComponent<Animator>().enabled);
        Assert.True(Button("BasicControls").activeSelf);
        Assert.Equal("Find the keys", gm.uiManager.levelTipsText.text);

        // An inactive door is skipped: its animator, switched back on by hand, stays enabled after
        // a second unlock.
        door.SetActive(false);
        door.GetComponent<Animator>().enabled = true;
        gm.unlockObject(1, false, 3);
        Assert.True(door.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void ThePlayerAtTheExitCompletesTheLevel()
    {
        PlayerPrefs.SetInt("LevelsCleared", 5);
        gc.LevelNo = 4;
        var exit = gm.levels[4].levelCompleteTrigger;
        // A guard's collider at the exit pays nothing; only the player's collider pays 200 cash
        // and 150 XP.
        exit.SendMessage("OnTriggerEnter", guards[0].GetComponent<Collider>());
        Assert.Equal(0, PlayerPrefs.GetInt("Cash"));
        exit.SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());
        Assert.Equal(200, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(150, PlayerPrefs.GetInt("XP"));
        // Level 4 is below the 5 already cleared, so the count stays at 5.
        Assert.Equal(5, PlayerPrefs.GetInt("LevelsCleared"));
        Host.Run(1.1f);
        Assert.True(gc.Lvl_Completed.activeSelf);
    }

    [Fact]
    public void TheHighestLevelOpensTheNextAndAReplayKeepsTheProgress()
    {
        // Clearing level 4 with 4 cleared raises the count to 5, and replaying level 2 leaves it
        // there.
        PlayerPrefs.SetInt("LevelsCleared", 4);
        gm.LevelComplete();
        Assert.Equal(5, PlayerPrefs.GetInt("LevelsCleared"));
        gc.LevelNo = 2;
        gm.LevelComplete();
        Assert.Equal(5, PlayerPrefs.GetInt("LevelsCleared"));
    }

    [Fact]
    public void EachTipGoesToItsOwnHandlerOnce()
    {
        var first = Tip(0, "one");
        var second = Tip(1, "two");
        // Each call is expected to show the next tip by index, mark its handler as shown and
        // advance currentLevelGuideIndex, so two calls leave it at 2.
        gm.ShowCurrentTip();
        Assert.Equal("one", gm.uiManager.levelTipsText.text);
        Assert.True(gm.uiManager.levelTipsText.gameObject.activeSelf && first.isShownTip);
        Assert.False(second.isShownTip);
        gm.ShowCurrentTip();
        Assert.Equal("two", gm.uiManager.levelTipsText.text);
        Assert.Equal(2, gm.currentLevelGuideIndex);
    }

    [Fact]
    public void TheDetectorOffersStealthAndKeysAndTracksLocks()
    {
        var detector = Scenes.Make<PlayerEnemyDetector>("Detector", Player.transform).gameObject;
        gm.isStealthSituation = gm.shallStealKeys = true;
        guards[0].hasPrisonKeys = true;
        var guard = guards[0].GetComponent<Collider>();
        detector.SendMessage("OnTriggerEnter", guard);
        Assert.True(Button("StealthAttack").activeSelf && Button("StealKeys").activeSelf);
        // With stealth turned off, staying near guard 1, who has no keys, and then near guard 0
        // turns it back on and makes guard 0 the one to steal from.
        Player.Turn_off_stealthMode();
        detector.SendMessage("OnTriggerStay", guards[1].GetComponent<Collider>());
        detector.SendMessage("OnTriggerStay", guard);
        Assert.True(Player.StealthMode_check);
        Assert.Same(guards[0].gameObject, gm.enemyToStealKeysFrom);
        detector.SendMessage("OnTriggerExit", guard);
        Assert.False(Button("StealKeys").activeSelf);

        GameObject lockA = OnLayer("LockA", "Lock"), lockB = OnLayer("LockB", "Lock");
        detector.SendMessage("OnTriggerEnter", lockA.GetComponent<Collider>());
        detector.SendMessage("OnTriggerEnter", lockB.GetComponent<Collider>());
        // The first lock entered stays the one to look at, and the test expects leaving lock B,
        // not A, to clear it.
        Assert.Same(lockA, gm.lockToLookAt);
        detector.SendMessage("OnTriggerExit", lockB.GetComponent<Collider>());
        Assert.Null(gm.lockToLookAt);
    }

    [Fact]
    public void TheBodyTakesHitsAndPickups()
    {
        Scenes.Hit(body, guards[0].Hand1);
        Scenes.Hit(body, guards[1].Hand1);
        Assert.Same(guards[0].gameObject, gm.enemyToPunch);
        Scenes.Hit(body, guards[0].Knife_Bat);
        Scenes.Hit(body, Scenes.Make("EnemyBullet", null, typeof(SphereCollider)));
        // One loss per hit, in order: 2 and 2 for the two hands, 1 for the knife or bat and 1.2
        // for the bullet, leaving 93.8.
        Assert.Equal(100f - 2f - 2f - 1f - 1.2f, Player.HealthValue, 3);
        Assert.True(body.GetComponent<PlayerController>().hitEffect.isPlaying);

        // A pro shooter's hand hit is expected to leave the health at 93.8.
        guards[1].isProShooter = true;
        Scenes.Hit(body, guards[1].Hand1);
        Assert.Equal(93.8f, Player.HealthValue, 3);

        var weapon = Scenes.Make("Rifle", null, typeof(BoxCollider), typeof(WeaponPickup));
        weapon.tag = "Usable";
        weapon.GetComponent<WeaponPickup>().weapon = "Rifle";
        gm.isPunching = true;
        Scenes.Hit(body, weapon);
        Assert.True(Player.Rifle_Check);
        Assert.False(gm.isPunching);
        var money = Scenes.Make("Money(Clone)", null, typeof(BoxCollider));
        Scenes.Hit(body, money);
        Assert.Equal(100, PlayerPrefs.GetInt("Cash"));
        Assert.True(gc.Cash_Msg.activeSelf);
        Scenes.Hit(body, Scenes.Make("HealthBox(Clone)", null, typeof(BoxCollider)));
        Assert.Equal("100%", gc.GameUI_Texts[2].text);
        Host.Step();
        // After one frame both pickups are destroyed, and Object's == treats a destroyed object as
        // null.
        Assert.True(weapon == null && money == null);

        // A dead player picks up nothing, so the cash stays at 100.
        Player.PlayerDead = true;
        Scenes.Hit(body, Scenes.Make("Money(Clone)", null, typeof(BoxCollider)));
        Assert.Equal(100, PlayerPrefs.GetInt("Cash"));
    }

    [Fact]
    public void TriggersOnTheBodyOfferActions()
    {
        var knife = Scenes.Make("Knife", null, typeof(BoxCollider));
        knife.tag = "Knife";
        // The Knife tag alone is enough to offer the take-down.
        body.SendMessage("OnTriggerEnter", knife.GetComponent<Collider>());
        Assert.True(Button("TakeDown").activeSelf);

        var wall = OnLayer("Wall", "PlayerWall_D");
        body.SendMessage("OnTriggerEnter", wall.GetComponent<Collider>());
        Assert.True(Button("CoverBtn").activeSelf);
        Assert.Same(wall, gm.currentCoverObj);
        gm.TakeCover(true);
        // Leaving the wall while in cover hides the button, ends cover and forgets the wall.
        body.SendMessage("OnTriggerExit", wall.GetComponent<Collider>());
        Assert.False(Button("CoverBtn").activeSelf || Player.In_Cover);
        Assert.Null(gm.currentCoverObj);

        var scene = Scenes.Panel("CutSceneCamera", null);
        gm.levels[3].objectsForCutScene.Add(scene);
        // A trigger on the CutSceneTrigger layer activates the objects listed for the cut scene
        // and flags the situation.
        body.SendMessage("OnTriggerEnter", OnLayer("CutScene", "CutSceneTrigger").GetComponent<Collider>());
        Assert.True(scene.activeSelf && gm.isCutSceneSituation);
    }

    [Fact]
    public void TheLaptopOpensOnlyWithTheCollectedPassword()
    {
        var passwords = Scenes.Make<SystemPasscodeManager>("Passwords");
        passwords.mainSystemPassword = "4711";
        var laptop = OnLayer("Laptop", "System");
        laptop.AddComponent<SystemProperties>().systemPassword = "1234";
        body.SendMessage("OnTriggerEnter", laptop.GetComponent<Collider>());
        // Before the file is found, the laptop refuses access and the database panel stays shut.
        Assert.Equal("You Dont Have Authorization to Access This Laptop", gm.uiManager.messageText.text);
        Assert.False(gm.uiManager.databasePanel.activeSelf);

        body.SendMessage("OnTriggerEnter", OnLayer("File", "File").GetComponent<Collider>());
        Assert.Equal("System Password Collected", gm.uiManager.messageText.text);
        Assert.Equal("4711", gm.SystemPassword);
        Assert.True(passwords.PasswordCollected);
        // The message is expected to be gone within three seconds.
        Host.Run(3f);
        Assert.False(gm.uiManager.messageText.gameObject.activeSelf);

        body.SendMessage("OnTriggerEnter", laptop.GetComponent<Collider>());
        Assert.True(gm.uiManager.databasePanel.activeSelf && gm.IsSystemHackSituation);
        // The laptop is opened with its own password, 1234, while SystemPassword keeps the
        // collected 4711.
        Assert.Equal("1234", gm.CurrentSystemPassword);
    }
}
