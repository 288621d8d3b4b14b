// The host's part: the objects that the game's scene files would hold, built in code with blank
// placeholder art. No game logic lives here.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Sets the length of the menu's level buttons, GameManager.levels and Game_Controller.Levels.
    /// LevelComplete caps LevelsCleared at levels.Length, which is 5.
    /// </summary>
    public const int LevelCount = 5;

    public static void Register()
    {
        // Both gameplay scene names are built by the same method.
        Host.Scene("MainMenu", MainMenu);
        Host.Scene("GameplayAnimation", Gameplay);
        Host.Scene("GameplayNew", Gameplay);
    }

    public static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name, components);
        // Parent is set after construction; a null parent leaves the object at the root.
        go.transform.parent = parent;
        return go;
    }

    public static T Make<T>(string name, Transform parent = null) where T : Component
    {
        return Make(name, parent, typeof(T)).GetComponent<T>();
    }

    /// <summary>
    /// Panels start hidden unless active is passed; only the ones the player sees first are built
    /// active.
    /// </summary>
    public static GameObject Panel(string name, Transform parent, bool active = false)
    {
        var go = Make(name, parent);
        go.SetActive(active);
        return go;
    }

    public static GameObject At(string name, float x, float z, Transform parent = null, params Type[] components)
    {
        var go = Make(name, parent, components);
        // Every placed object sits at height 0; only x and z are given.
        go.transform.position = new Vector3(x, 0f, z);
        return go;
    }

    /// <summary>Delivers a contact, as the physics engine would: by touches the target.</summary>
    public static void Hit(GameObject target, GameObject by)
    {
        // The contact carries by's collider, so by must have one. Enemy_Behaviour compares the
        // contact's object with the player's Hand1, Hand2, Knife and bar, so by must be that exact
        // object.
        target.SendMessage("OnCollisionEnter", new Collision(by.GetComponent<Collider>()));
    }

    static AudioClip[] Clips(string prefix, int count)
    {
        // Names run from prefix + 0 upward; for example, Clips("complete", 3) gives complete0,
        // complete1 and complete2.
        return Enumerable.Range(0, count).Select(i => new AudioClip(prefix + i)).ToArray();
    }

    /// <summary>The services every scene holds; the copies a later scene brings remove themselves.</summary>
    public static void Managers()
    {
        var ads = Make<AdsManager>("AdsManager");
        // The rate-us panel is a child of the ads object and starts hidden.
        ads.rateUsPanel = Make<RateUsUiController>("RateUsPanel", ads.transform);
        ads.rateUsPanel.gameObject.SetActive(false);

        // GameController and StoreManager share one object and are wired together. When a menu
        // loads again, GameController.Awake destroys this new object if an earlier instance
        // exists, so the kept one keeps its own StoreManager.
        var gc = Make("GameController", null, typeof(GameController), typeof(StoreManager));
        gc.GetComponent<GameController>().storeManager = gc.GetComponent<StoreManager>();

        // The AudioSource sits on the SoundController's object; Program reads the music clip and
        // its playing state from there.
        var sound = Make("SoundController", null, typeof(AudioSource), typeof(SoundController)).GetComponent<SoundController>();
        sound.buttonClickClip = new AudioClip("click");
        sound.alertSound = new AudioClip("alert");
        sound.pencilCheckSound = new AudioClip("pencil");
        sound.mainMenuBg = new AudioClip("menu music");
        sound.IntroBg = new AudioClip("intro music");
        sound.inGameBgMusic = new AudioClip("game music");
        sound.gameOverClip = new AudioClip("game over");
        sound.SliencerBarSound = new AudioClip("silencer");
        sound.checkPointSound = new AudioClip("checkpoint");
        sound.healthPickUpSound = new AudioClip("health");
        sound.thanksSoliderSound = new AudioClip("thanks");
        sound.punchSound = new AudioClip("punch");
        sound.sniperShootSound = new AudioClip("sniper");
        sound.gameCompleteSounds = Clips("complete", 3);
        sound.policeManSounds = Clips("police", 2);
    }

    public static void MainMenu()
    {
        Managers();
        var canvas = Make<Canvas>("Canvas").transform;
        var menu = Make<MainMenuManager>("MainMenuManager");
        // Only the main menu panel and the cash parent start visible; the other panels stay hidden
        // until opened.
        menu.mainMenuPanel = Panel("MainMenuPanel", canvas, true);
        menu.levelSelectionPanel = Panel("LevelSelectionPanel", canvas);
        menu.settingsPanel = Panel("SettingsPanel", canvas);
        menu.storePanel = Panel("StorePanel", canvas);
        menu.exitPanel = Panel("ExitPanel", canvas);
        menu.loadingScreen = Panel("LoadingScreen", canvas);
        menu.cashParent = Panel("CashParent", canvas, true);
        // Made a child of the loading screen, so it is hidden whenever the loading screen is.
        menu.moreGamesOnLoadingPart = Panel("MoreGamesOnLoading", menu.loadingScreen.transform);
        menu.cashText = Make<Text>("CashText", menu.cashParent.transform);
        menu.xpImage = Make<Image>("XpImage", canvas);
        menu.xpLevel = Make<Text>("XpLevel", canvas);
        menu.xpCurrentLevel = Make<Text>("XpCurrentLevel", canvas);
        // levelBtns[i] is the button for level i + 1.
        menu.levelBtns = new LevelBtnController[LevelCount];
        for (int i = 0; i < LevelCount; i++)
        {
            // Button is added so each level's interactable (open or locked) state can be read.
            var btn = Make("Level" + (i + 1), menu.levelSelectionPanel.transform, typeof(Image), typeof(Button), typeof(LevelBtnController));
            var level = menu.levelBtns[i] = btn.GetComponent<LevelBtnController>();
            level.lockImage = Make("Lock", btn.transform);
            level.circleImage = Make<Image>("Circle", btn.transform);
            // The ring starts hidden; Program checks it after level 4 is selected.
            level.circleImage.gameObject.SetActive(false);
            level.blackWhiteImg = new Sprite("level locked");
            level.coloredImg = new Sprite("level open");
        }
    }

    /// <summary>A guard as the enemy prefab holds it: child 5 is the part Game_Controller shows at random.</summary>
    public static GameObject EnemyPrefab(GameObject bullet)
    {
        // Enemy_Behaviour.Start gets the Animator and NavMeshAgent with GetComponent, so they must
        // be on this same object.
        var en = Make("Enemy", null, typeof(Animator), typeof(NavMeshAgent), typeof(BoxCollider), typeof(AudioSource), typeof(EnemyLocator), typeof(Enemy_Behaviour));
        // Program finds the guards by the "Enemy" tag.
        en.tag = "Enemy";
        var e = en.GetComponent<Enemy_Behaviour>();
        var t = en.transform;
        e.Enemy_E = Panel("Enemy_E", t);
        e.FC = Make("FC", t, typeof(BoxCollider));
        e.policaManLocator = Make("PoliceLocator", t);
        e.Hand1 = Make("mixamorig:RightHand", t, typeof(BoxCollider));
        e.Knife_Bat = Make("Bar", t, typeof(BoxCollider));
        // Children are made in order Enemy_E(0), FC(1), PoliceLocator(2), mixamorig:RightHand(3),
        // Bar(4), Hat(5). That makes Hat child 5, so the order of the lines above must not change.
        Make("Hat", t);
        e.Pistol = Make("Pistol", t);
        e.PistolMuzzle = Make("PistolMuzzle", t, typeof(ParticleSystem));
        e.BloodEffect = Make("Blood", t, typeof(ParticleSystem));
        e.Canvas = Make("HealthCanvas", t);
        e.LifeBar = Make<Image>("LifeBar", e.Canvas.transform);
        // One Image is shared by EnemyLocator and Enemy_Behaviour.
        en.GetComponent<EnemyLocator>().healthBar = e.LifeBar;
        e.Stealth_Pos = Make("StealthPos", t);
        e.Rifle = new[] { Make("Rifle", t), Make("SMG", t), Make("MachineGun", t) };
        // One muzzle per gun, made in the same order, so Muzzles[i] belongs to Rifle[i].
        e.Muzzles = e.Rifle.Select(r => Make("Muzzle", r.transform, typeof(ParticleSystem))).ToArray();
        e.Bullet = bullet;
        e.EnemySounds = Clips("guard", 15);
        return Host.Prefab(en);
    }

    /// <summary>The player object named "Player", with its hands, weapons and effects.</summary>
    public static Player_BehaviourController Player(GameObject bullet, Transform camRig)
    {
        // Named "Player" because Enemy_Behaviour and DogBehaviour find the player with
        // GameObject.Find("Player").
        var go = Make("Player", null, typeof(Animator), typeof(NavMeshAgent), typeof(CapsuleCollider), typeof(AudioSource), typeof(Player_BehaviourController));
        go.tag = "Player";
        // The agent is switched off, so the player's position can be set directly, as Program
        // does.
        go.GetComponent<NavMeshAgent>().enabled = false;
        var p = go.GetComponent<Player_BehaviourController>();
        var t = go.transform;
        // The camera is a child of the rig, so it moves with Camera_Follow. Its overlay effect
        // starts disabled.
        p.PlayerCam = Make("PlayerCam", camRig, typeof(UnityStandardAssets.ImageEffects.ScreenOverlay));
        p.PlayerCam.GetComponent<UnityStandardAssets.ImageEffects.ScreenOverlay>().enabled = false;
        p.Hand1 = Make("Hand1", t, typeof(BoxCollider));
        p.Hand2 = Make("Hand2", t, typeof(BoxCollider));
        // A chained assignment that switches off both hand colliders.
        p.Hand1.GetComponent<BoxCollider>().enabled = p.Hand2.GetComponent<BoxCollider>().enabled = false;
        // The knife starts hidden but has a collider. A contact from it costs a guard 20 in
        // Enemy_Behaviour, against 10 for a hand.
        p.Knife = Panel("Knife", t);
        p.Knife.AddComponent<BoxCollider>();
        p.bar = Panel("PlayerBar", t);
        p.Pistol = Panel("PlayerPistol", t);
        p.Rifle = Panel("PlayerRifle", t);
        p.Pistol_Muzzle = Panel("PistolMuzzle", t);
        p.Pistol_Muzzle.AddComponent<ParticleSystem>();
        p.BloodEffect = Make("Blood", t, typeof(ParticleSystem));
        p.DogBite_BloodEffect = Make("DogBlood", t, typeof(ParticleSystem));
        p.PG_Aim = Panel("PG_Aim", t);
        // The aim point is one unit up and ten ahead on z.
        p.PG_Aim.transform.position = new Vector3(0f, 1f, 10f);
        p.Weapons = new[] { Panel("AssaultRifle", t), Panel("PlayerSMG", t), Panel("PlayerMachineGun", t) };
        // Muzzles[i] is made under Weapons[i], so the two arrays stay paired.
        p.Muzzles = p.Weapons.Select(w => Make("Muzzle", w.transform, typeof(ParticleSystem))).ToArray();
        p.Bullet = bullet;
        var rock = Make("Rock", null, typeof(SphereCollider), typeof(RockScript));
        p.Rock = Host.Prefab(rock);
        p.PlayerSounds = Clips("player", 11);
        p.HeartBeat = Make("HeartBeat", t, typeof(Image), typeof(Animator)).GetComponent<Image>();
        p.DeadBeat = Make<Image>("DeadBeat", t);
        p.LifeBar = Make<Image>("LifeBar", t);
        // The body carries its own collider and a PlayerController. Its hit effect is placed at
        // the player's root, not under the body.
        var body = Make("Body", t, typeof(CapsuleCollider), typeof(PlayerController));
        body.GetComponent<PlayerController>().hitEffect = Make<ParticleSystem>("HitEffect", t);
        return p;
    }

    public static void Gameplay()
    {
        Managers();
        var canvas = Make<Canvas>("Canvas").transform;
        var ui = canvas.gameObject.AddComponent<UIManager>();
        // Five hidden button panels, made as children of the canvas.
        ui.buttons = new[] { "BasicControls", "StealthAttack", "StealKeys", "TakeDown", "CoverBtn" }.Select(n => Panel(n, canvas)).ToArray();
        ui.levelTipsText = Make<Text>("LevelTip", canvas);
        ui.messageText = Make<Text>("Message", canvas);
        ui.databasePanel = Panel("DatabasePanel", canvas);

        // One bullet template is handed to both the player and the guard template.
        var bullet = Host.Prefab(Make("Bullet", null, typeof(SphereCollider), typeof(Bullet_Move)));
        var camRig = Make("CameraRig", null, typeof(Camera), typeof(MouseLooking_TC), typeof(Camera_Follow));
        var player = Player(bullet, camRig.transform);
        // Following begins at normalOffset (0, 3, -5) from the player.
        camRig.GetComponent<Camera_Follow>().Target = player.transform;

        var gcObj = Make("Game_Controller", null, typeof(AudioSource), typeof(Game_Controller));
        var gc = gcObj.GetComponent<Game_Controller>();
        gc.Cam = camRig;
        gc.Enemy = EnemyPrefab(bullet);
        // The order is 0 EnemiesLeft, 1 LevelNumber, 2 Health, 3 Timer; Program reads them by
        // these names.
        gc.GameUI_Texts = new[] { "EnemiesLeft", "LevelNumber", "Health", "Timer" }.Select(n => Make<Text>(n, canvas)).ToArray();
        gc.GameUI_Texts[3].gameObject.AddComponent<Animator>().enabled = false;
        gc.T_E = Make<Text>("EnemiesTotal", canvas);
        gc.Lock_Txt = Make<Text>("LockTimer", canvas);
        gc.Gameplay_Panel = Panel("GameplayPanel", canvas, true);
        // These controls carry the "Buttons" tag.
        foreach (var name in new[] { "AttackBtn", "CrouchBtn", "TakeCover" }) Make(name, gc.Gameplay_Panel.transform).tag = "Buttons";
        gc.Lvl_Completed = Panel("LevelCompletePanel", canvas);
        gc.T = Make<Text>("TimeTaken", gc.Lvl_Completed.transform);
        gc.Acc = Make<Text>("Accuracy", gc.Lvl_Completed.transform);
        gc.Lvl_Failed = Panel("LevelFailedPanel", canvas);
        gc.GO_Msg = Make<Text>("FailMessage", gc.Lvl_Failed.transform);
        gc.Msg_Txt = Make<Text>("ContinueMessage", gc.Lvl_Failed.transform);
        gc.Cash_Txt = Make<Text>("FailCash", gc.Lvl_Failed.transform);
        gc.Xp_Img = Make<Image>("FailXp", gc.Lvl_Failed.transform);
        // VideoContinue and CashContinue start active; only Continue starts hidden.
        gc.ContinueBtns = new[] { "VideoContinue", "CashContinue", "Continue" }.Select(n => Panel(n, gc.Lvl_Failed.transform, n != "Continue")).ToArray();
        gc.GO_Img = new[] { Panel("FailImage", canvas) };
        gc.Lvl_Paused = Panel("PausePanel", canvas);
        gc.Continue_Panel = Panel("ContinuePanel", canvas);
        gc.GC_Anim = Panel("CompleteAnimation", canvas);
        gc.Mission_Des = Panel("MissionDescription", canvas);
        gc.Cash_Msg = Panel("CashMessage", canvas);
        gc.TipText = Panel("TipText", canvas);
        gc.WC_Btn = Panel("WeaponChangeBtn", canvas);
        gc.Stealth_Btn = Panel("StealthBtn", canvas, true);
        gc.Locator = Panel("Locator", canvas);
        gc.JoyPad = Make("JoyPad", canvas, typeof(EasyJoystick));
        gc.PropsDia = Panel("PropsDialog", canvas);
        gc.PC_Msg = Panel("PasscodeMessage", canvas);
        // Three passcode images and six passcode texts.
        gc.Passcode_imgs = Enumerable.Range(0, 3).Select(i => Panel("PasscodeImage" + i, canvas)).ToArray();
        gc.Passcode_Texts = Enumerable.Range(0, 6).Select(i => Make<Text>("PasscodeText" + i, canvas)).ToArray();
        gc.Stealth_TImages = new[] { Panel("StealthTip", canvas) };
        gc.Fader = Panel("Fader", canvas);
        gc.laserObject = Panel("Lasers", null);
        gc.FirstLevelDoor = Make("FirstLevelDoor", null, typeof(Animator));
        // A hidden lock trigger with a BoxCollider, kept at the root rather than under a level.
        gc.Lock_Scene_Changer = Panel("LockTrigger", null);
        gc.Lock_Scene_Changer.AddComponent<BoxCollider>();
        // Made in the same order as FurtherLevelHandler.PlayerType: thief, hero, policeMan.
        gc.PlayerBody = new[] { Panel("ThiefBody", player.transform), Panel("HeroBody", player.transform), Panel("PoliceBody", player.transform) };
        gc.checkPointObj = Panel("CheckPoint", null);
        gc.indicat = Make("Indicator", null, typeof(Indicator));
        gc.Drop_Objs = new[] { "Bar", "Pistol", "Rifle", "Key", "Money" }.Select(n =>
        {
            var drop = Make(n, null, typeof(BoxCollider));
            // Drops are tagged "DO"; Program lists the dropped objects by this tag.
            drop.tag = "DO";
            return Host.Prefab(drop);
        }).ToArray();

        var gm = Make<GameManager>("GameManager");
        gm.uiManager = ui;
        gm.playerCharacter = player;
        // Both arrays must have the same length and order, because GameManager.CurrentLevel
        // indexes levels with Game_Controller.LevelNo.
        gm.levels = new LevelBehaviour[LevelCount];
        gc.Levels = new Game_Controller.Level_Design[LevelCount];
        for (int i = 0; i < LevelCount; i++)
        {
            var root = Make("Level" + (i + 1));
            var data = gm.levels[i] = root.AddComponent<LevelBehaviour>();
            // LevelComplete adds this to Cash, so the run's saved 1200 becomes 1400 after one
            // level.
            data.levelCompleteCash = 200;
            data.levelXP = 150;
            // The exit is 30 units ahead of the start, with the trigger that Program sends
            // OnTriggerEnter to.
            data.levelCompleteTrigger = At("Exit", 0f, 30f, root.transform, typeof(BoxCollider), typeof(LevelCompleteTrigger));
            var start = At("PlayerStart", 0f, 0f, root.transform);
            data.playerStartingPos = start.transform;
            // Each level has two enemy positions and two move entries. The first entry is the
            // unarmed guard with no walk points; the second is a pistol guard that walks between
            // Patrol1 and Patrol2. Each level gets a 120 s timer and a 60 s lock-pick time.
            gc.Levels[i] = new Game_Controller.Level_Design
            {
                Level_name = "Level " + (i + 1),
                Tip = Panel("Tip", root.transform),
                PlayerStartPosition = start,
                LockPickUp_Door = At("LockDoor", 5f, 20f, root.transform, typeof(Animator)),
                First_Lock = Game_Controller.Level_Design.Lock_Term.LockPickUp,
                EnemyPostions = new[] { At("GuardPost", 0f, 8f, root.transform), At("PatrolStart", 6f, 12f, root.transform) },
                E_Pos = new[]
                {
                    new Game_Controller.Enemy_Move_Points { AttackType = "Unarmed" },
                    new Game_Controller.Enemy_Move_Points
                    {
                        AttackType = "Pistol", Walk = true,
                        Move_Pos = new[] { At("Patrol1", 6f, 16f, root.transform), At("Patrol2", -6f, 16f, root.transform) }
                    }
                },
                Timer = 120f,
                Door_LockPick_Time = 60f,
                GameComplete_Chk = false,
            };
        }
    }
}
