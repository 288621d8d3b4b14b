// The start: does the host's part (Unity's) for one play-through, as a user would play it, and prints
// what the game shows. Run with: dotnet run --project example
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Number of Host.Logs entries already handled; Say starts reading past this point, so each
    /// record is printed once.
    /// </summary>
    static int shown;

    /// <summary>Prints what the stand-ins recorded (ads, billing, analytics, scenes, pages), then the line.</summary>
    static void Say(string line)
    {
        // Only entries added since the last call are read, and of those only lines beginning with
        // "[" are printed; any other entry is passed over.
        foreach (var log in Host.Logs.Skip(shown).Where(l => l.StartsWith("["))) Console.WriteLine("   " + log);
        // Taken after printing, so the entries that were passed over are not printed by a later
        // call either.
        shown = Host.Logs.Count;
        Console.WriteLine(">> " + line);
    }

    /// <summary>
    /// Looks the object up by name, so the name must match one built in Scenes, e.g. "CashText"
    /// from Scenes.MainMenu; if none matches, Find gives null and the text read throws.
    /// </summary>
    static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    public static void Main()
    {
        // Echo is on only when ECHO_LOG is exactly "1".
        Host.Echo = Environment.GetEnvironmentVariable("ECHO_LOG") == "1";
        Application.identifier = "com.example.stealth";
        // Scene names are registered before the first LoadScene, so "MainMenu" has a builder to
        // run.
        Scenes.Register();

        // What an earlier session saved.
        PlayerPrefs.SetInt("Cash", 1200);
        // With LevelsCleared 4 the run expects level 5 to be refused. If level 4 is the one
        // completed, GameManager.LevelComplete finds 4 <= 4 and saves Min(4 + 1, 5) = 5.
        PlayerPrefs.SetInt("XP", 150);
        PlayerPrefs.SetInt("LevelXP", 1);
        PlayerPrefs.SetInt("LevelsCleared", 4);

        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
        // Steps the host twice after loading, before MainMenu reads the scene.
        Host.Step(2);
        MainMenu();
        var menu = UnityEngine.Object.FindObjectOfType<MainMenuManager>();

        Say("tap level 5");
        menu.SelectLevel(5);
        Say("  refused: LevelSelected stays " + PlayerPrefs.GetInt("LevelSelected"));
        Say("tap level 4");
        menu.SelectLevel(4);
        Host.Step(20);
        // Index 3 is the fourth button, the one for level 4.
        var ring = menu.levelBtns[3].circleImage;
        Say("  LevelSelected = " + PlayerPrefs.GetInt("LevelSelected") + ", its ring shown " + ring.gameObject.activeSelf + ", filled " + ring.fillAmount);

        Say("open settings");
        menu.SettingsPanel(true);
        Say("  settings panel shown: " + menu.settingsPanel.activeSelf);
        // Closed again, so the settings panel is not left open for the next steps.
        menu.SettingsPanel(false);

        Say("buy remove-ads");
        menu.RemoveAds();
        Say("  RemoveAds saved: '" + PlayerPrefs.GetString("RemoveAds") + "'");

        Say("press Play");
        menu.LoadGamePlay();
        // Stepped once after LoadGamePlay, before the active scene's name is read.
        Host.Step();
        Say("  scene now: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Gameplay();

        Host.Step(2);
        Say("back in the main menu");
        // The menu is looked up again because the scene was built anew, and the earlier reference
        // belongs to the unloaded one.
        MainMenu();
        menu = UnityEngine.Object.FindObjectOfType<MainMenuManager>();
        menu.RateUs();
        Say("run finished");
    }

    static void MainMenu()
    {
        Say("main menu: cash " + Text("CashText") + ", XP " + Text("XpCurrentLevel") + ", " + Text("XpLevel")
            + ", XP bar " + GameObject.Find("XpImage").GetComponent<Image>().fillAmount.ToString("0.00"));
        var menu = UnityEngine.Object.FindObjectOfType<MainMenuManager>();
        // The index from Select is zero-based, so one is added to print 1 to 5, each with its
        // button's interactable state.
        Say("  levels: " + string.Join(" ", menu.levelBtns.Select((b, i) => (i + 1) + (b.GetComponent<Button>().interactable ? ":open" : ":locked"))));
        Say("  music: " + SoundController.instance.GetComponent<AudioSource>().clip + ", playing " + SoundController.instance.GetComponent<AudioSource>().isPlaying);
    }

    static void Gameplay()
    {
        Host.Run(1.5f);
        var gc = Game_Controller.Instance;
        var guards = GameObject.FindGameObjectsWithTag("Enemy");
        Say("level " + Text("LevelNumber") + " started: " + guards.Length + " guards, timer " + Text("Timer") + ", lock at " + gc.Lock_Scene_Changer.name);

        var player = Player_BehaviourController.Instance;
        // First throws if no guard is Unarmed. Scenes.Gameplay gives the first move entry of each
        // level AttackType "Unarmed".
        var guard = guards.First(g => g.GetComponent<Enemy_Behaviour>().EnemyType == EnemyCommonBehaviour.State.Unarmed).GetComponent<Enemy_Behaviour>();
        // Puts the player one unit behind the guard on z.
        player.transform.position = guard.transform.position + new Vector3(0f, 0f, -1f);
        Say("the player punches the guard until it falls");
        int punches = 0;
        // Each Hand1 contact makes Enemy_Behaviour.OnCollisionEnter call Enemy_Health(10, ...),
        // and the guard's health starts at 100 in Start.
        while (!guard.Death_Chk)
        {
            player.PlayerBehaviour_OnBtn("Attack");
            Scenes.Hit(guard.gameObject, player.Hand1);
            player.PlayerBehaviour_OnBtnReleased();
            Host.Step(3);
            punches++;
        }
        Host.Run(0.1f);
        Say("  down after " + punches + " punches; enemies left " + Text("EnemiesLeft") + "; dropped: "
            + string.Join(", ", GameObject.FindGameObjectsWithTag("DO").Select(d => d.name)) + "; timer " + Text("Timer"));

        // Takes the first guard that is not the one just fought.
        var other = GameObject.FindGameObjectsWithTag("Enemy").First(g => g != guard.gameObject).GetComponent<Enemy_Behaviour>();
        Say("the other guard hits the player");
        Scenes.Hit(player.gameObject, other.Hand1);
        Say("  health " + Text("Health"));

        Say("the lock is picked");
        gc.Call_LockAgain();
        Say("  continue panel shown: " + gc.Continue_Panel.activeSelf);
        gc.Close_ContinuePanel();

        Say("the player reaches the exit");
        var exit = GameManager.Instance.levels[gc.LevelNo].levelCompleteTrigger;
        // The exit is sent OnTriggerEnter with the player's collider, as physics would do on
        // entry.
        exit.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Host.Run(5f);
        Say("  level complete panel: " + gc.Lvl_Completed.activeSelf + ", time " + gc.T.text + ", accuracy " + gc.Acc.text);
        Say("  saved: cash " + PlayerPrefs.GetInt("Cash") + ", XP " + PlayerPrefs.GetInt("XP") + " (level " + PlayerPrefs.GetInt("LevelXP")
            + "), levels cleared " + PlayerPrefs.GetInt("LevelsCleared") + ", stages open " + PlayerPrefs.GetInt("UnlockedLevels"));
        Say("press Menu");
        // MenuBtn leaves the level; Main then steps twice before reading the menu again.
        gc.MenuBtn();
    }
}
