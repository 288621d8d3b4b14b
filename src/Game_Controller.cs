/*
 * Runs one level of the stealth game. Start reads the saved level number, picks that level's
 * Level_Design entry, spawns and sets up its enemies, places the player and arms the first lock
 * marker. Update counts down the level clock and an optional lock-pick clock, alerting enemies
 * under 20 seconds and failing the level when time runs out. Solving locks steps through up to
 * three stages via Call_LockPoint and Call_LockAgain, which share LockCount, while Enemy_Count
 * tallies kills; both paths complete only levels below 20, and GameCompleteOfNewLevels forces
 * completion directly. The end, pause, continue and rewarded-video handlers switch UI objects,
 * PlayerPrefs values and Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using GUIAnimatorFREE;

public class Game_Controller : MonoBehaviour {
	/// <summary>
	/// Set in Start, not Awake, and only while still null, so the first controller to start keeps
	/// it.
	/// </summary>
	public static Game_Controller Instance;
	/// <summary>
	/// Zero-based index into Levels; second-mission levels are offset by 20, so the shown number is
	/// LevelNo+1 or LevelNo-19.
	/// </summary>
	public int LevelNo;
	public bool isLoadThisLevel;
	public int testingMissionNo;
	public int testingLevelNo;

	public GameObject Player;

	/// <summary>
	/// One entry per level, indexed by LevelNo; every level number that can be loaded, including
	/// the offset second-mission ones, needs an entry.
	/// </summary>
	public Level_Design[] Levels;
	[System.Serializable]
	public class Enemy_Move_Points
	{
		/// <summary>
		/// Patrol points copied in order into the enemy's Enemy_Destinations when Walk is true;
		/// ignored otherwise.
		/// </summary>
		public GameObject[] Move_Pos;
		public bool Walk;
		public enum AT {Unarmed,Knife,Pistol,Rifle};
		/// <summary>
		/// Matched in Start against "Unarmed", "Knife", "Pistol" and "Rifle"; any other text leaves
		/// the spawned enemy's EnemyType as the prefab has it.
		/// </summary>
		public string AttackType;
	}
	[System.Serializable]
	public class Level_Design
	{
		[Header("Give -1 if there is no main objective And this is for above 20 levels")]
		public int indexOfMainObjective;
		[Space(15)]
		public string Level_name;
		/// <summary>
		/// Count of leading enemies flagged First_Enemy: with 2, the enemies spawned at indexes 0
		/// and 1 get the flag.
		/// </summary>
		public int E_NotAlert;
		public GameObject Tip;
		public GameObject Prisoners;
		public GameObject[] PlayerInJail_Pos;
		public GameObject[] DoorstoBeOpened;
		/// <summary>
		/// Spawn transform; for levels above 19, checkPointPosition replaces it once that level's
		/// checkpoint is saved.
		/// </summary>
		public GameObject PlayerStartPosition;
		public GameObject checkPointPosition;
		public GameObject LockPickUp_Door;
		public GameObject Passcode_Door;
		public GameObject Laptop_Access;
		public GameObject Door_forPickuP;
		public GameObject Doorfor_Pass;
		public enum Lock_Term{None,Laptop,Passcode,LockPickUp};
		/// <summary>
		/// Lock stages in order; Call_LockAgain moves on to Sec_Lock and Third_Lock as each lock is
		/// solved, and a None stage ends the chain and marks the level complete.
		/// </summary>
		public Lock_Term First_Lock;
		public Lock_Term Sec_Lock;
		public Lock_Term Third_Lock;
		/// <summary>
		/// Spawn transforms; their count sets how many enemies appear and how many kills
		/// Enemy_Count needs, and E_Pos is indexed in parallel, so it needs at least as many
		/// entries.
		/// </summary>
		public GameObject[] EnemyPostions;
		public GameObject[] ExtraObjs;
		public GameObject[] Btns_ToTurnOff;
		public Enemy_Move_Points[] E_Pos;
		public int Passcode_Provider;
		/// <summary>
		/// Level time limit in seconds, copied into TotalTime at Start and used again to report the
		/// time taken.
		/// </summary>
		public float Timer;
		/// <summary>
		/// Gate read by Level_Complete; Call_LockAgain, GameCompleteOfNewLevels and
		/// DisablePlayerControl set it true.
		/// </summary>
		public bool GameComplete_Chk=true;
		/// <summary>
		/// Seconds allowed for lock picking, copied into LockTime and counted down only while Lk is
		/// set.
		/// </summary>
		public float Door_LockPick_Time;
	}

	/// <summary>
	/// Pickups spawned by Enemy_Count: index 4 when the saved Weapon level already covers the dead
	/// enemy's weapon, and also for punches; otherwise 0 for bat, 1 for pistol and 2 for rifle.
	/// </summary>
	public GameObject[] Drop_Objs;
	public GameObject[] P_Cruiser;
	/// <summary>
	/// Index 0 is the video continue button, 1 the cash continue button and 2 the final Continue
	/// button.
	/// </summary>
	public GameObject[] ContinueBtns;
	public GameObject[] Passcode_imgs;
	public GameObject[] Stealth_TImages;

	/// <summary>
	/// Index 0 shows enemies remaining, 1 the level number, 2 health and 3 the countdown; index 3
	/// also carries the Animator that is switched on for the alarm.
	/// </summary>
	public Text[] GameUI_Texts;
	/// <summary>
	/// Needs at least three more entries than Passcode_imgs, because Get_Codes writes each code to
	/// index i and again to i+3.
	/// </summary>
	public Text[] Passcode_Texts;
	public Text Acc;
	public Text T;
	public Text GO_Msg;
	public Text T_E;
	public Text Cash_Txt;
	public Text Msg_Txt;
	public Text Lock_Txt;

	/// <summary>
	/// Seconds left on the level clock; it goes negative before Update reports time out.
	/// </summary>
	float TotalTime;
	float LockTime;
	/// <summary>
	/// Set once a time-out has been reported, so Level_GameOver is not called on every frame;
	/// Continue clears it.
	/// </summary>
	bool Time_Chk;
	/// <summary>
	/// Set when the under-20-seconds alarm fires; both clocks share it, and nothing in this class
	/// clears it.
	/// </summary>
	public bool Alarm_Chk;
	/// <summary>
	/// Set when the lock-pick clock runs out; Call_Lvl_Gpanel then hides the object named Lock.
	/// </summary>
	public bool Lock_Chk;
	public bool GO_Chk;
	public bool FoundCode_Chk;
	/// <summary>
	/// True once the last enemy dies, and from the start in level 0; lock completion for levels
	/// below 20 waits on it.
	/// </summary>
	public bool Enemies_Killed;
	/// <summary>
	/// While true, Update moves the player forward one unit per second along its own facing.
	/// </summary>
	public bool Walk_Chk;

	public GameObject Enemy,Lvl_Completed,Lvl_Failed,Lvl_Paused,Gameplay_Panel,Cam,Pk_Msg,Medkit,
					  indicat,WC_Btn,Cash_Msg,Lock_Scene_Changer,Tutorial_Panel,TipText,Fade_C,
					  GC_Anim,Mission_Des,Cam_HackMsg,PC_Msg,laserObject;
	/// <summary>
	/// EnemyKilled counts deaths reported to Enemy_Count; Code holds the last number drawn in
	/// Get_Codes.
	/// </summary>
	int EnemyKilled,Code;
	public GameObject[] All_Enemies, GCA_Part, GO_Img,PlayerBody;
    public Material policeManMaterial;
    public Material prisnerMaterial;
	public Image Xp_Img;
	/// <summary>
	/// The one code among those shown that Get_Codes picks as correct.
	/// </summary>
	public int PassCode;
	/// <summary>
	/// Number of lock stages started so far; Call_LockPoint increments it and Call_LockAgain
	/// branches on it.
	/// </summary>
	public int LockCount;

	public GameObject Gameplay,Animations,F_Lock,C_Lock,Fader,Continue_Panel,JoyPad,Locator,
					  Stealth_Btn,Gadget;
	public AudioClip GamePlayMusic,Alarm;
	public Texture[] EnemyFace;
	public GameObject FirstLevelDoor;

	int F_N;
	public GameObject checkPointObj;
	/// <summary>
	/// When non-null, Update runs the lock-pick countdown in LockTime.
	/// </summary>
	public GameObject Lk;
	/// <summary>
	/// Static, so it keeps counting across scene reloads; Call_Lvl_Cpanel adds one for each
	/// completed level.
	/// </summary>
	public static int Menu_Num;

	/// <summary>
	/// Registers with the shared GameController, points the ad manager at the scene canvas and
	/// schedules the door check; LevelNo has not been loaded yet because Start has not run.
	/// </summary>
	void Awake()
    {
        Singleton<GameController>.Instance.gameControllerJalvabex = this;
		
        if (AdsManager.Instance)
        {
            AdsManager.Instance.CanvasObj = FindObjectOfType<Canvas>().gameObject;
        }
		StartCoroutine(SetFirstLevelDoor());
		
		if (AdsManager.Instance)
		{
			AdsManager.Instance.HideBanner();
		}
    }

	IEnumerator SetFirstLevelDoor()
	{
		// The two-second wait lets Start load LevelNo from PlayerPrefs before it is tested;
		// WaitForSeconds uses scaled time, so a zero timeScale would hold it.
		yield return new WaitForSeconds(2f);

		// Level 0 keeps the first door's Animator off; every other level lets it play.
		if (LevelNo==0)
		{
			FirstLevelDoor.GetComponent<Animator>().enabled=false;
		}
		else
		{
			FirstLevelDoor.GetComponent<Animator>().enabled=true;
		}
	}

    void Start()
	{
		if(Instance == null) {
			Instance = this;
		}
		Player = GameObject.Find("Player");
		// The second mission numbers its saved levels from 1 again, so 20 is added: a saved Level
		// 3 gives LevelNo 22 in mission 2 and LevelNo 2 in mission 1.
		if(Singleton<GameController>.Instance.SelectedMission == 2) {
			LevelNo = PlayerPrefs.GetInt("Level") - 1+20;
		}
		else {
			LevelNo = PlayerPrefs.GetInt("Level") - 1;
		}

		// Fog and skybox clearing apply to LevelNo 0 to 4 and to 16 and above.
		if (LevelNo>15 || (LevelNo>=0 && LevelNo<=4))
		{
			RenderSettings.fogDensity=0.02f;
			Cam.GetComponent<Camera>().clearFlags= CameraClearFlags.Skybox;
		}
		// Second-mission levels show their number within the mission: LevelNo 22 displays 3.
		if(LevelNo+1>20) {
			GameUI_Texts[1].text = (LevelNo + 1-20).ToString();	
		}
		else {
		GameUI_Texts[1].text = (LevelNo + 1).ToString();
		}

		//Level(objs) on or off according to the current level
		if (Levels[LevelNo].ExtraObjs.Length!=0)
		{
			for (int i = 0; i <= Levels[LevelNo].ExtraObjs.Length-1; i++) {
				Levels[LevelNo].ExtraObjs[i].SetActive(true);	
			}
		}

		if (Levels[LevelNo].Btns_ToTurnOff.Length!=0)
		{
			for (int i = 0; i <= Levels[LevelNo].Btns_ToTurnOff.Length-1; i++) {
				Levels[LevelNo].Btns_ToTurnOff[i].SetActive(false);	
			}
		}
		// Arms the first lock marker only when the marker object exists; the call adds one to
		// LockCount, and Call_LockAgain's cases count from there.
		if (Lock_Scene_Changer != null)
		{
			Call_LockPoint(Levels[LevelNo].First_Lock);
		}
		TotalTime = Levels[LevelNo].Timer;
		LockTime = Levels[LevelNo].Door_LockPick_Time;
		// The total and the remaining-enemy count both start from the number of spawn points.
		T_E.text = Levels[LevelNo].EnemyPostions.Length.ToString();
		//Enemies creation according to level
		for (int i = 0; i <= Levels[LevelNo].EnemyPostions.Length-1; i++) {
			GameObject En = Instantiate(Enemy,Levels[LevelNo].EnemyPostions[i].transform.position,Quaternion.identity);
			En.transform.rotation = Levels[LevelNo].EnemyPostions[i].transform.rotation;
			En.GetComponent<Enemy_Behaviour> ().Enemy_E.SetActive(true);
			// The agent is enabled only after the enemy has been placed and rotated at its spawn
			// point.
			En.GetComponent<NavMeshAgent> ().enabled = true;

			//for loaded levels characters
			if (En.GetComponent<EnemyCommonBehaviour>() && Levels[LevelNo].indexOfMainObjective!=-1 && LevelNo>19 && i==Levels[LevelNo].indexOfMainObjective)
			{
				En.GetComponent<EnemyCommonBehaviour>().isMainEnemy=true;
			}
			F_N = Random.Range (0, 4);
			// Child 5 of the enemy is shown on about half of the spawns.
			if (Random.Range(0,2)==0) {
				En.transform.GetChild (5).gameObject.SetActive(true);
			} else {
				En.transform.GetChild (5).gameObject.SetActive(false);
			}
			// In levels 0 and 2 the first spawned enemy has Enemy_E turned off; level 0 also
			// counts its enemies as cleared, so the locks alone finish it.
			if (LevelNo == 0 || LevelNo == 2) {
				if (LevelNo == 0) {
					Enemies_Killed = true;
				}
				if (i == 0) {
					En.GetComponent<Enemy_Behaviour> ().Enemy_E.SetActive (false);
				}
			}//TutoriaL Missions
			//Enemies Attack type Check
			switch (Levels [LevelNo].E_Pos [i].AttackType) {
			case "Unarmed":
				En.GetComponent<Enemy_Behaviour>().EnemyType = EnemyCommonBehaviour.State.Unarmed;
				break;
			case "Knife":
				En.GetComponent<Enemy_Behaviour>().EnemyType = EnemyCommonBehaviour.State.Knife_Or_Rod;
				break;
			case "Pistol":
				En.GetComponent<Enemy_Behaviour>().EnemyType = EnemyCommonBehaviour.State.Pistol;
				break;
			case "Rifle":
				En.GetComponent<Enemy_Behaviour>().EnemyType = EnemyCommonBehaviour.State.Rifle;
				break;
			}
			//Enemies Walk true
			switch (Levels [LevelNo].E_Pos [i].Walk) {
			case false:
				En.GetComponent<Enemy_Behaviour> ().StartState = Enemy_Behaviour.Enemy_StartState.Idle;
				break;
			case true:
				En.GetComponent<Enemy_Behaviour> ().StartState = 
					Enemy_Behaviour.Enemy_StartState.Walk2D;
				// A new array sized to Move_Pos is built, so each enemy gets its own list rather
				// than the level's array.
				En.GetComponent<Enemy_Behaviour> ().Enemy_Destinations = 
					new GameObject[Levels [LevelNo].E_Pos [i].Move_Pos.Length];
				//Enemies Destinations
				for (int j = 0; j <= Levels [LevelNo].E_Pos [i].Move_Pos.Length - 1; j++) {
					En.GetComponent<Enemy_Behaviour> ().Enemy_Destinations [j] =
						Levels [LevelNo].E_Pos [i].Move_Pos [j];
				}
				break;
			}
			if(i < Levels[LevelNo].E_NotAlert) {
				En.GetComponent<Enemy_Behaviour>().First_Enemy = true;
			}
		}

		// Prisoners are optional per level; a null entry is skipped.
		if (Levels[LevelNo].Prisoners!=null)
		{
			Levels[LevelNo].Prisoners.SetActive(true);
		}
		#region PLayer and Enemies Positions

		//Game Music
        if (Constants.isMusicOn() && SoundController.instance)
        {
            SoundController.instance.PlayInGameMusic();
        }

		//Weapon Check
		if (PlayerPrefs.GetInt("WeaponPicked", 0) >= 1) {
			WC_Btn.SetActive(true);
		}
        //Level tip
        Levels[LevelNo].Tip.SetActive(true);

		//Hide Stealth Button on Tutorial Levels
		if (LevelNo < 11) {
			Stealth_Btn.SetActive(false);
		}
		#endregion
		// The description and door openings wait half a second and the body swap one second, while
		// the player is placed at once.
		Invoke("Mission_Description",0.5f);
		Invoke("OpenDoortobeOpened",0.5f);
		Invoke("SetPlayer",1f);
		CheckForCheckPoint();
	}


	void CheckForCheckPoint()
	{
		// Checkpoints exist only for levels above 19; the saved flag is the string "true" under
		// checkPoint_ plus LevelNo, for example checkPoint_22.
		if (LevelNo>19)
		{
			if (PlayerPrefs.GetString("checkPoint_"+LevelNo,"false").Equals("true"))
			{
				Player.transform.position = Levels[LevelNo].checkPointPosition.transform.position;
				Player.transform.rotation = Levels[LevelNo].checkPointPosition.transform.rotation;
				// The trigger object is hidden when the player already spawns at the checkpoint.
				checkPointObj.SetActive(false);
			}
			else
			{
				Player.transform.position = Levels[LevelNo].PlayerStartPosition.transform.position;
				Player.transform.rotation = Levels[LevelNo].PlayerStartPosition.transform.rotation;
				// Otherwise the trigger is shown and moved onto the checkpoint spot.
				checkPointObj.SetActive(true);
				checkPointObj.transform.position=Levels[LevelNo].checkPointPosition.transform.position;
			}
		}
		else
		{
			Player.transform.position = Levels[LevelNo].PlayerStartPosition.transform.position;
			Player.transform.rotation = Levels[LevelNo].PlayerStartPosition.transform.rotation;
		}
	}



	public void ReachedAtCheckPoint()
	{
		// Stored per level number and never cleared in this class, so later runs of that level
		// start at the checkpoint.
		PlayerPrefs.SetString("checkPoint_"+LevelNo,"true");
		print("value is + "+PlayerPrefs.GetString("checkPoint_"+LevelNo,"true"));
	}
	public void SetPlayer()
	{
		// Below level 20 the body is chosen by range: 0 to 6 use body 1, 7 to 13 body 2, and 14 to
		// 19 body 0.
		if (LevelNo<20)
		{
			//Player Body set on enable
			if (LevelNo<7)
			{
				PlayerBody[0].SetActive(false);
				PlayerBody[1].SetActive(true);
				PlayerBody[2].SetActive(false);
			}
			else if(LevelNo>13)
			{
				PlayerBody[0].SetActive(true);
				PlayerBody[1].SetActive(false);
				PlayerBody[2].SetActive(false);
			}
			else
			{
				PlayerBody[0].SetActive(false);
				PlayerBody[1].SetActive(false);
				PlayerBody[2].SetActive(true);
			}
		}
		else
		{
			//for levels in mission 2
			if (Singleton<GameController>.Instance.levelHandler)
			{
				if (Singleton<GameController>.Instance.levelHandler.playerType==FurtherLevelHandler.PlayerType.thief)
				{
					PlayerBody[0].SetActive(true);
					PlayerBody[1].SetActive(false);
					PlayerBody[2].SetActive(false);
				}
				else if (Singleton<GameController>.Instance.levelHandler.playerType==FurtherLevelHandler.PlayerType.hero)
				{
					PlayerBody[0].SetActive(false);
					PlayerBody[1].SetActive(true);
					PlayerBody[2].SetActive(false);
				}
				else if (Singleton<GameController>.Instance.levelHandler.playerType==FurtherLevelHandler.PlayerType.policeMan)
				{
					PlayerBody[0].SetActive(false);
					PlayerBody[1].SetActive(false);
					PlayerBody[2].SetActive(true);
				}
			}
		}
	}

	public void Mission_Description() {
		Mission_Des.SetActive(true);
	}

    public void Call_LockAgain()//For Lock Solved
    {
        // LockCount counts stages started, so 1 means the first lock was just solved; a next stage
        // of None, or reaching case 3, marks the level complete.
        switch(LockCount)
        {
			//First Lock
		case 1:
			if (Levels [LevelNo].Sec_Lock != Level_Design.Lock_Term.None) {
				Call_LockPoint (Levels [LevelNo].Sec_Lock);
		       	Locator.SetActive (true);
			} else {
				Levels [LevelNo].GameComplete_Chk = true;
				// Completion here needs every enemy down and a level below 20, and fires 4.5
				// seconds later; if enemies remain, the last kill in Enemy_Count queues it
				// instead.
				if(Enemies_Killed && LevelNo<20)
					Invoke ("Level_Complete", 4.5f);
			}
                break;
            case 2:
			if (Levels [LevelNo].Third_Lock != Level_Design.Lock_Term.None) {
				Call_LockPoint (Levels [LevelNo].Third_Lock);
		       	Locator.SetActive (true);
			} else {
				Levels [LevelNo].GameComplete_Chk = true;
				if(Enemies_Killed&& LevelNo<20)
					Invoke ("Level_Complete", 4.5f);
			}
			break;
		case 3:
				Levels [LevelNo].GameComplete_Chk = true;
			if(Enemies_Killed&& LevelNo<20)
				Invoke ("Level_Complete", 4.5f);
			break;
		}
        // Whatever the stage, the player is idled and the continue panel opens, which hides the
        // joystick.
        Player.GetComponent<Player_BehaviourController>().Player_Idle();
		Open_ContinuePanel ();
    }

    void Call_LockPoint(Level_Design.Lock_Term LOCK)//For Lock Point Detection
    {		
		// Each case places the marker under the target's x and z at height -3.5 and renames it
		// after the lock type; None leaves the marker untouched.
		switch(LOCK)
		{
		case Level_Design.Lock_Term.Laptop:
			Lock_Scene_Changer.transform.position = Levels [LevelNo].Laptop_Access.transform.position;
			Lock_Scene_Changer.transform.position = new Vector3 (Levels [LevelNo].Laptop_Access.transform.position.x, -3.5f, Levels [LevelNo].Laptop_Access.transform.position.z);
			Lock_Scene_Changer.name = "Laptop";
			Lock_Scene_Changer.SetActive (true);
			break;
		case Level_Design.Lock_Term.Passcode:
			Lock_Scene_Changer.transform.position = Levels [LevelNo].Passcode_Door.transform.position;
			Lock_Scene_Changer.transform.position = new Vector3 (Levels [LevelNo].Passcode_Door.transform.position.x, -3.5f, Levels [LevelNo].Passcode_Door.transform.position.z);
			Lock_Scene_Changer.name = "Passcode";
			Lock_Scene_Changer.SetActive (true);
			break;
		case Level_Design.Lock_Term.LockPickUp:
			Lock_Scene_Changer.transform.position = Levels [LevelNo].LockPickUp_Door.transform.position;
			Lock_Scene_Changer.transform.position = new Vector3 (Levels [LevelNo].LockPickUp_Door.transform.position.x, -3.5f, Levels [LevelNo].LockPickUp_Door.transform.position.z);
			Lock_Scene_Changer.name = "LockPickUp";
			Lock_Scene_Changer.SetActive (true);
			break;
		}
		// Outside level 1 the marker is then moved to the target's full position, so only level 1
		// keeps the -3.5 height.
		if (LevelNo != 1) {
			Upper_Level (LOCK);
		}
		// Incremented even for None, so LockCount counts stages attempted, not markers placed.
		LockCount++;
    }

    /// <summary>
    /// Copies the lock target's exact position onto the marker; None does nothing.
    /// </summary>
    void Upper_Level(Level_Design.Lock_Term L) 
	{
		switch (L) {
		case Level_Design.Lock_Term.Laptop:
			Lock_Scene_Changer.transform.position = new Vector3 (Levels [LevelNo].Laptop_Access.transform.position.x, Levels [LevelNo].Laptop_Access.transform.position.y, Levels [LevelNo].Laptop_Access.transform.position.z);
			break;
		case Level_Design.Lock_Term.Passcode:
			Lock_Scene_Changer.transform.position = new Vector3 (Levels [LevelNo].Passcode_Door.transform.position.x, Levels [LevelNo].Passcode_Door.transform.position.y, Levels [LevelNo].Passcode_Door.transform.position.z);
			break;
		case Level_Design.Lock_Term.LockPickUp:
			Lock_Scene_Changer.transform.position = new Vector3 (Levels [LevelNo].LockPickUp_Door.transform.position.x, Levels [LevelNo].LockPickUp_Door.transform.position.y, Levels [LevelNo].LockPickUp_Door.transform.position.z);
			break;
		}
    }

	public void Player_Lock_Rot(string S)//Sets Player Rotation on Positions of lock trigger
	{
		// S is a short code: "L" for the laptop, "P" for the passcode door, "LP" for the lock-pick
		// door; any other code skips the rotation but still freezes enemies.
		switch (S) {
		case "L":
			Player.transform.rotation = Levels [LevelNo].Laptop_Access.transform.rotation;
			break;
		case "P":
			Player.transform.rotation = Levels [LevelNo].Passcode_Door.transform.rotation;
			break;
		case "LP":
			Player.transform.rotation = Levels [LevelNo].LockPickUp_Door.transform.rotation;
			break;
		}
		Stop_EnemiesOnLock();
    }

	/// <summary>
	/// Freezes every object tagged Enemy by turning off its Animator, so each one needs an
	/// Animator; Active_EnemiesOnLock, called from Close_ContinuePanel, reverses this.
	/// </summary>
	public void	Stop_EnemiesOnLock()
	{
		GameObject[] allEnemies = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject enemy in allEnemies)
		{
			enemy.GetComponent<Animator>().enabled=false;
		}
	}


	public void	Active_EnemiesOnLock()
	{
		GameObject[] allEnemies = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject enemy in allEnemies)
		{
			enemy.GetComponent<Animator>().enabled=true;
		}
	}



	/// <summary>
	/// Shows the stealth tip images and hides them again six seconds later.
	/// </summary>
	public void StealthTip()
	{
		foreach (GameObject g in Stealth_TImages) {
			g.SetActive (true);
		}
		StartCoroutine (Stop_StealthTips());
	}

	IEnumerator Stop_StealthTips()
	{
		yield return new WaitForSeconds (6f);
		foreach (GameObject g in Stealth_TImages) {
			g.SetActive (false);
		}
	}

    /// <summary>
    /// Shows the tip only while the saved Tip flag is 0 and sets it to 1 on first display, so later
    /// calls do nothing.
    /// </summary>
    public void Show_Tip()
    {
		print("I am GOGO");
        if (PlayerPrefs.GetInt("Tip", 0) == 0)
        {
            TipText.SetActive(true);
            PlayerPrefs.SetInt("Tip", 1);
            StartCoroutine(Stop_Tip());
        }
    }

    IEnumerator Stop_Tip()
    {
        yield return new WaitForSeconds(7.5f);
        TipText.SetActive(false); 
    }

	/// <summary>
	/// Calls Kill_Colliders on each police cruiser's Enemy_FrontView; every P_Cruiser entry needs
	/// that component.
	/// </summary>
	public void Alert_AllCrusiers()
	{
		for (int i = 0; i <= P_Cruiser.Length-1; i++) {
			P_Cruiser [i].GetComponent<Enemy_FrontView> ().Kill_Colliders();
		}
	}

    public void Enemy_Count(GameObject E) //Enemy Dead!
    {
        Enemy_Behaviour EnemyAttack = E.GetComponent<Enemy_Behaviour>();
        // Compares kills so far with spawns minus one: with 3 spawns, the deaths seen at
        // EnemyKilled 0 and 1 drop a pickup, and the death seen at 2 takes the else branch as the
        // last enemy.
        if (Levels[LevelNo].EnemyPostions.Length-1 > EnemyKilled)
        {
            EnemyKilled++;            
            // The body leaves the indicator list now and is destroyed 1.5 seconds later.
            indicat.GetComponent<Indicator>().Enemies.Remove(E);
            StartCoroutine(Destroy_E(E));
            GameObject G;
            // The Enemy_Attack string chooses the drop; an unknown attack spawns nothing.
            switch (EnemyAttack.Enemy_Attack)
            {
                case "Punch":
                    G = Instantiate(Drop_Objs[4], E.transform.position, Quaternion.identity);
                    G.transform.position += new Vector3(0, 1f, 0);
                    break;
                case "BatAttack":
                    // A bat drop becomes the index-4 pickup once the saved Weapon level is 1 or
                    // more; the pistol and rifle drops use 2 and 3 the same way.
                    if (PlayerPrefs.GetInt("Weapon") >= 1)
                    {
                        G = Instantiate(Drop_Objs[4], E.transform.position, Quaternion.identity);
                    }
                    else
                    {
                        G = Instantiate(Drop_Objs[0], E.transform.position, Quaternion.identity);
                    }
                    G.transform.position += new Vector3(0, 1f, 0);
                    break;
                case "PistolFire":
                    if (PlayerPrefs.GetInt("Weapon") >= 2)
                    {
                        G = Instantiate(Drop_Objs[4], E.transform.position, Quaternion.identity);
                    }
                    else
                    {
						// The pistol drop is spawned rotated 90 degrees about z.
						G = Instantiate(Drop_Objs[1], E.transform.position, Quaternion.Euler(new Vector3(0, 0, 90)));
                    }
                    G.transform.position += new Vector3(0, 1f, 0);
                    break;
                case "RifleFire":
					if (PlayerPrefs.GetInt("Weapon") >= 3)
					{
						G = Instantiate(Drop_Objs[4], E.transform.position, Quaternion.identity);
					}
					else
					{
						G = Instantiate(Drop_Objs[2], E.transform.position, Quaternion.identity);
					}
                    G.transform.position += new Vector3(0, 1f, 0);
                    break;
            }
        }
        else
        {
            // The last enemy drops nothing; below level 20, completion is queued for 3 seconds
            // later, still gated by GameComplete_Chk.
            EnemyKilled++;
            StartCoroutine(Destroy_E(E));
            indicat.GetComponent<Indicator>().Enemies.Remove(E);
            Enemies_Killed = true;
			if (LevelNo<20) {
				Invoke ("Level_Complete", 3f);
			}
        }
		// Runs on both branches, so the counter always shows spawns minus kills.
		Count_EnemyKilled();
    }

	/// <summary>
	/// Shows one random code per Passcode_imgs entry, from 1111 to 9998, and codes may repeat.
	/// </summary>
	public void Get_Codes() {

		PC_Msg.SetActive(true);
		// The index is drawn from 0 to 2, so PassCode is set only if Passcode_imgs has an entry at
		// that index.
		int passCodeIndex = Random.Range (0, 3);
		for (int i = 0; i <= Passcode_imgs.Length-1; i++) {
			Passcode_imgs [i].SetActive (true);
			Code = Random.Range (1111, 9999);
			Passcode_Texts [i].text = Code.ToString();
			Passcode_Texts [i + 3].text = Code.ToString();
			if (passCodeIndex == i) {
				PassCode = Code;
			}
		}
		// Marks the code as found; the message closes after 3 seconds.
		FoundCode_Chk = true;
		StartCoroutine (Close_PCMsg());
	}
	IEnumerator Close_PCMsg() {
		yield return new WaitForSeconds (3f);
		PC_Msg.SetActive (false);
		StopCoroutine (Close_PCMsg());
	}

	/// <summary>
	/// Opens panel 3 of MainTutorial after 3 seconds.
	/// </summary>
	IEnumerator Tutorial() {
		yield return new WaitForSeconds (3);
		Tutorial_Panel.GetComponent<MainTutorial> ().Active_Panel3 ();
	}

	IEnumerator Destroy_E(GameObject En) {
		yield return new WaitForSeconds (1.5f);
		Destroy (En);
	}

	/// <summary>
	/// Runs the level clock on every frame; because of the int cast, the display holds at 0 until
	/// TotalTime reaches -1, and only then is time out reported.
	/// </summary>
	void Update() {
		TotalTime-=Time.deltaTime;
		if (Walk_Chk) {
			Player.transform.Translate (Vector3.forward*1f * Time.deltaTime);
		}
		if ((int)TotalTime >= 0) {
			GameUI_Texts [3].text = ((int)TotalTime).ToString () + " Secs";
			// Under 20 seconds, and only once, every Enemy-tagged object is sent Alert, the timer
			// text starts animating and, with sound on, the alarm AudioSource turns on.
			if (TotalTime < 20&&!Alarm_Chk) {
                if (GameObject.FindGameObjectWithTag("Enemy") != null)
                {
                    All_Enemies = GameObject.FindGameObjectsWithTag("Enemy");
                    for (int i = 0; i <= All_Enemies.Length - 1; i++)
                    {
                        All_Enemies[i].SendMessage("Alert");
                    }
                }
				GameUI_Texts [3].GetComponent<Animator> ().enabled = true;
				if (Constants.isSoundOn())
				{
				GetComponent<AudioSource> ().enabled = true;
				}
                Alarm_Chk = true;
            }
		}
		else if (!Time_Chk) {
			Level_GameOver ("TIME");
			Time_Chk = true;
		}

		// The lock-pick clock shares Alarm_Chk and Time_Chk with the level clock, so whichever
		// triggers first blocks the other's alarm or time-out.
		if (Lk != null) {
			LockTime -= Time.deltaTime;
			if ((int)LockTime >= 0) {
				Lock_Txt.text = "Remaining Time : " + ((int)LockTime).ToString ();
				if (LockTime < 20 && !Alarm_Chk) {
					if (Constants.isSoundOn())
					{
					GetComponent<AudioSource> ().enabled = true;
					}
					Alarm_Chk = true;
				}
			} else if (!Time_Chk) {
				// Lock_Chk and the pin's False_Lock record that the lock failed before the
				// game-over is shown.
				Lock_Chk = true;
				F_Lock.GetComponent<Moving_Pin> ().False_Lock = true;
				Level_GameOver ("TIME");
				Time_Chk = true;
			}
		}
	}

    /// <summary>
    /// Unknown keys leave GO_Msg unchanged.
    /// </summary>
    public void Level_GameOver_Text(string Msg)
    {
        switch (Msg)
        {
            case "CAM":
                GO_Msg.text = "THEIR SECURITY CAMERAS DETECTED YOU!,YOU CAN'T HIDE NOW.";
                break;
            case "ENEMY":
                GO_Msg.text = "BRUTAL GUARDS ATTACKS MADE YOU PASS OUT.";
                break;
            case "WINDOW":
				GO_Msg.text = "A GUARD SAW YOU AND CALLED FOR BACKUP.";
                break;
            case "TIME":
				GO_Msg.text = "YOU CAN'T ESCAPE NOW,THEIR BACKUP IS HERE.";
                break;
            case "LASER":                
				GO_Msg.text = "YOU TOUCHED LASERS,USE LASER DETECTION GADGET TO FIND THEM.";
                break;
            case "FAILEDTOHACK":
               GO_Msg.text = "YOU FAILED TO HACK LASERS AND INSTEAD TRIGGERED AN ALARM.";
                break;
            default:
                break;
        }
    }

	/// <summary>
	/// Example: 5 spawns and 2 kills shows 3.
	/// </summary>
	public void Count_EnemyKilled() {
		GameUI_Texts [0].text = (Levels [LevelNo].EnemyPostions.Length - EnemyKilled).ToString();
	}

	public void Count_Health(float Life) {
		GameUI_Texts [2].text = Life.ToString() + "%";
	}

	/// <summary>
	/// Does nothing unless GameComplete_Chk is set; otherwise it hides the play controls, makes the
	/// joystick transparent and starts the completion panel, which appears one second later.
	/// </summary>
	public void Level_Complete() { //what to do when level complete
		if (Levels [LevelNo].GameComplete_Chk) {
			Gameplay_Panel.SetActive(false);
			StartCoroutine (Call_Lvl_Cpanel ());
			GC_Anim.SetActive (true);
			Player.GetComponent<Player_BehaviourController> ().PlayerBehaviour_OnBtnReleased ();
			JoyPad.GetComponent<EasyJoystick> ().areaColor.a = 0f;
			JoyPad.GetComponent<EasyJoystick> ().touchColor.a = 0f;
			GetComponent<AudioSource>().enabled=false;
			// Level 19 sets the Once flag the first time it is completed.
			if(LevelNo == 19 && PlayerPrefs.GetInt("Once",0) == 0)
			{
				PlayerPrefs.SetInt("Once", 1);
			}
			if(Constants.isSoundOn())
			{
				GetComponent<AudioSource> ().enabled = false;
			}
		}
	}
	/// <summary>
	/// Set when the completion panel appears; MenuBtn saves it as Gameplay_Check.
	/// </summary>
	bool Level_completeCheck;
	/// <summary>
	/// Sets the gate before calling Level_Complete, because the enemy and lock paths never complete
	/// levels from 20 up.
	/// </summary>
	public void GameCompleteOfNewLevels() {
		Levels[LevelNo].GameComplete_Chk=true;
		Level_Complete();
	}
	/// <summary>
	/// Starts like Level_Complete, without the panel, audio or joystick changes, and also sets the
	/// completion gate.
	/// </summary>
	public void DisablePlayerControl() {
		Levels [LevelNo].GameComplete_Chk = true;
		Gameplay_Panel.SetActive(false);
		GC_Anim.SetActive (true);
		Player.GetComponent<Player_BehaviourController> ().PlayerBehaviour_OnBtnReleased ();

	}
	/// <summary>
	/// Hides the player, plays one of three GCA_Part effects, then opens the panel after five more
	/// seconds.
	/// </summary>
	IEnumerator Game_Complete_Anim() {
		yield return new WaitForSeconds (2);
		Player.SetActive (false);
		int N = Random.Range (0, 3);
		GCA_Part [N].SetActive (true);
		yield return new WaitForSeconds (5);
		StartCoroutine (Call_Lvl_Cpanel ());
	}
	IEnumerator Call_Lvl_Cpanel() { //This is LEVEL Complete Panel
		yield return new WaitForSeconds (1);
		GC_Anim.SetActive (false);
		// Time taken is Timer minus what is left: a Timer of 300 with TotalTime at 212.7 gives 87
		// Secs.
		T.text = ((int)(Levels[LevelNo].Timer-TotalTime)).ToString() + " Secs";
		// Accuracy is a random 70 to 89 percent.
		Acc.text = Random.Range (70, 90).ToString () + "%";
		Lvl_Completed.SetActive(true);
		// The next stage is unlocked as soon as the panel shows.
		Singleton<GameController>.Instance.UnlockNextStage();

		Level_completeCheck=true;

		yield return new WaitForSeconds(2);

		if (AdsManager.Instance)
		{
			AdsManager.Instance.OnGameComplete();
			AdsManager.Instance.SetEvent("Level_"+(LevelNo+1).ToString()+"_Completed");
		}
		yield return new WaitForSeconds(1);
		// The rate prompt appears when the shown level number is odd, that is, LevelNo 0, 2, 4 and
		// so on.
		if ((LevelNo+1)%2==1 && AdsManager.Instance)
		{
			AdsManager.Instance.ShowRateUsPopUp();
			print("rate us popup is calling");
		}
		// Time is frozen only after the waits above, because WaitForSeconds stops advancing once
		// timeScale is 0.
		Time.timeScale = 0f;
		Menu_Num++;
	}

	public void Level_Paused() {	//Pause Panel
		Gameplay_Panel.SetActive (false);
		Lvl_Paused.SetActive (true);
		if (AdsManager.Instance)
		{
			AdsManager.Instance.OnGamePause();
			AdsManager.Instance.SetEvent("Level_"+(LevelNo+1).ToString()+"_Paused");
		}
		// ResumeBtn restores timeScale to 1.
		Time.timeScale = 0f;
	}

    public void Level_GameOver(string GO_MSGT)  //"Game Over" Panel
    {
		// Counts failures of LevelNo 2 in Lvl3, up to 5.
		if (PlayerPrefs.GetInt ("Lvl3") < 5 && LevelNo == 2) {	//Rate Us Check
			PlayerPrefs.SetInt ("Lvl3", PlayerPrefs.GetInt ("Lvl3") + 1);
		}
        // GO_Chk makes the fail panel, fade and analytics run once until Continue, even if several
        // failures are reported. The images and audio lines below it still run on every call.
        if (!GO_Chk) {
			GO_Chk = true;
			Gameplay_Panel.SetActive (false);
			Player.GetComponent<Player_BehaviourController> ().PlayerBehaviour_OnBtnReleased ();
            StartCoroutine(Call_Lvl_Gpanel());
            StartCoroutine(GO_Fader());
            Level_GameOver_Text(GO_MSGT);
			if (AdsManager.Instance)
			{
				AdsManager.Instance.OnGameFail();
				AdsManager.Instance.SetEvent("Level_"+(LevelNo+1).ToString()+"_Failed");
			}
            Msg_Txt.text =string.Empty;
			Cash_Txt.text = PlayerPrefs.GetInt ("Cash").ToString ();
			Xp_Img.fillAmount = (float)PlayerPrefs.GetInt (Constants.xpPref) / (float)Constants.GetRequiredXP ();
			if(Constants.isSoundOn())
			{
			GetComponent<AudioSource> ().enabled = false;
			}
			if(Constants.isSoundOn())
			{
			GetComponent<AudioSource> ().enabled = false;
			}
        }
		foreach (GameObject G in GO_Img) {
			G.SetActive (true);
		}
		if(Constants.isSoundOn())
			{
			GetComponent<AudioSource> ().enabled = true;
			}
	}
    IEnumerator GO_Fader() {
		yield return new WaitForSeconds (0.75f);
		GC_Anim.SetActive (true);
	}
	/// <summary>
	/// After two seconds, shows the fail images and panel, mutes the alarm, hides laserObject,
	/// hides Lock if the lock timed out, then freezes time.
	/// </summary>
	IEnumerator Call_Lvl_Gpanel() {
		yield return new WaitForSeconds (2);
		foreach (GameObject G in GO_Img) {
			G.SetActive (true);
		}
		if(Constants.isSoundOn())
			{
			GetComponent<AudioSource> ().enabled = false;
			}
		Gameplay_Panel.SetActive (false);
		Lvl_Failed.SetActive (true);
		laserObject.SetActive (false);
		if (Lock_Chk) {
			// GameObject.Find returns only active objects, so Lock must still be active here.
			GameObject.Find ("Lock").SetActive (false);
		}
		Time.timeScale = 0f;
	}

    public void ResumeBtn() {
        Gameplay_Panel.SetActive(true);
        Lvl_Paused.SetActive(false);
        Time.timeScale = 1f;
    }

    public void RestartBtn() {

        // timeScale is global and survives the scene reload, so it is reset before reloading.
        Time.timeScale = 1f;
		if (AdsManager.Instance)
		{
			AdsManager.Instance.OnReplayButton();
			AdsManager.Instance.SetEvent("Level_"+(LevelNo+1).ToString()+"_Restarted");
		}
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

	public void MenuBtn() {
		Time.timeScale = 1;
		if (AdsManager.Instance)
		{
			AdsManager.Instance.OnHomeButton();
			AdsManager.Instance.SetEvent("Level_"+(LevelNo+1).ToString()+"_ContinueButtonClick");
		}
		// LoadScene takes effect after this frame, so the Gameplay_Check write below still runs.
		SceneManager.LoadScene("MainMenu");
		if (Level_completeCheck) {
			PlayerPrefs.SetInt ("Gameplay_Check", 1);
		} else {
			PlayerPrefs.SetInt ("Gameplay_Check", 0);
		}
	}

	/// <summary>
	/// Static, so it survives the scene change; MenuBtn1 sets it when the shown level number is
	/// even.
	/// </summary>
	public static bool removeads;

	public void MenuBtn1() {
		Time.timeScale = 1;
		if (AdsManager.Instance)
		{
			AdsManager.Instance.OnHomeButton();
			AdsManager.Instance.SetEvent("Level_"+(LevelNo+1).ToString()+"_ContinueButtonClick");
		}
		print("Reminder Value is = "+(LevelNo+1)%2);
		if ((LevelNo+1)%2==1) {
			
		} else {
			removeads = true;
		}
		SceneManager.LoadScene("MainMenu");
	}

	/// <summary>
	/// Hides the video button and offers the final Continue button directly.
	/// </summary>
	public void Vid_Continue_Btn() {
		ContinueBtns [0].SetActive (false);
		if ((PlayerPrefs.GetString ("remove_ads", "0")=="0")) {
		}
		Active_Continue_btn ();
	}

	/// <summary>
	/// Costs 500 saved cash; the cash button is hidden even when the balance is too low.
	/// </summary>
	public void Cash_Continue_Btn() {		
		ContinueBtns [1].SetActive (false);
		if (PlayerPrefs.GetInt("Cash")>=500) {
			PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") - 500);
			Cash_Txt.text = PlayerPrefs.GetInt ("Cash").ToString ();
			Active_Continue_btn ();
		} else {
			Msg_Txt.text = "SORRY,NOT ENOUGH CASH!";
		}
	}

	public void Active_Continue_btn() {
		ContinueBtns [2].SetActive (true);
		Msg_Txt.text = "PRESS CONTINUE BUTTON TO RETURN TO GAME";
	}

	/// <summary>
	/// Resumes play after a failure: clears both once-flags, revives the player, restores the
	/// camera and panels, and unfreezes time.
	/// </summary>
	public void Continue() {
		GO_Chk = false;
		Time_Chk = false;
		ContinueBtns [2].SetActive (false);
		Player.GetComponent<Player_BehaviourController> ().Return_Back_toLife ();
		Cam.SendMessage ("ReturnMode");
		Gameplay_Panel.SetActive (true);
		Lvl_Failed.SetActive (false);

			// Stops the alarm animation on the timer text; Alarm_Chk stays set, so the alert does
			// not repeat.
			GameUI_Texts [3].GetComponent<Animator> ().enabled = false;
		GC_Anim.SetActive (false);
		Time.timeScale = 1f;
		// Remaining time is raised to at least 100 seconds: -1.2 becomes 100, while 150 stays.
		if (TotalTime <= 100f) {
			TotalTime = 100;
		}
		if(Constants.isSoundOn())
			{
			GetComponent<AudioSource> ().enabled = false;
			}
		Fader.SetActive (false);
	}

	public void Cash_Picked() {
		Cash_Msg.SetActive (true);
		StartCoroutine (Stop_CashMsg ());
	}
	IEnumerator Stop_CashMsg(){
		yield return new WaitForSeconds (1.5f);
		Cash_Msg.SetActive (false);
	}

	/// <summary>
	/// A level may list doors that open at start; each one gets its Animator turned on and obstacle
	/// carving 1.5 seconds later.
	/// </summary>
	void OpenDoortobeOpened() {
		if (Levels[LevelNo].DoorstoBeOpened.Length>0) {
			foreach (GameObject Go in Levels[LevelNo].DoorstoBeOpened)
			{
				Go.GetComponent<Animator> ().enabled = true;
				StartCoroutine (Make_Carve(Go));
			}
		}
	}

	/// <summary>
	/// Opens the pickup door if the level has one; null means there is no such door.
	/// </summary>
	public void Open_PickUPDoor() {
		if (Levels[LevelNo].Door_forPickuP!=null) {
			Levels[LevelNo].Door_forPickuP.GetComponent<Animator> ().enabled = true;
			StartCoroutine (Make_Carve(Levels [LevelNo].Door_forPickuP));
		}
	}

	/// <summary>
	/// After 1.5 seconds, turns on carving for the door's NavMeshObstacle, if it has one, so agents
	/// route around the door while it stays still.
	/// </summary>
	IEnumerator Make_Carve(GameObject Door)
	{
		yield return new WaitForSeconds (1.5f);
		if (Door.GetComponent<NavMeshObstacle> ()) {
			Door.GetComponent<NavMeshObstacle> ().carving = true;
			Door.GetComponent<NavMeshObstacle> ().carveOnlyStationary = true;
		}
	}


	public void Open_PassDoor() {
		if (Levels[LevelNo].Doorfor_Pass!=null) {
			Levels[LevelNo].Doorfor_Pass.GetComponent<Animator> ().enabled = true;
			StartCoroutine (Make_Carve(Levels [LevelNo].Doorfor_Pass));
		}
	}

	/// <summary>
	/// Hides the joystick while the panel is up; Close_ContinuePanel brings it back.
	/// </summary>
	public void Open_ContinuePanel() {
		JoyPad.SetActive (false);
		Continue_Panel.SetActive (true);
	}

	public void Close_ContinuePanel() {
		JoyPad.SetActive (true);
        // ContinuePanel_CloseCount counts how many times the continue panel has been closed; the
        // branches do nothing besides counting.
        switch (ContinuePanel_CloseCount)
        {
            case 0:
                if (AdsManager.Instance)
                {
                }
                break;
            case 1:
                if (AdsManager.Instance)
                {
                }
                break;
            case 2:
                if (AdsManager.Instance)
                {
                }
                break;
            case 3:
                if (AdsManager.Instance)
                {
                }
                break;
        }

        ContinuePanel_CloseCount++;
        // Turns the enemy Animators frozen by Player_Lock_Rot back on.
        Active_EnemiesOnLock ();
		Gameplay_Panel.SetActive(true);
		Continue_Panel.SetActive(false);
	}

	/// <summary>
	/// Per-scene counter read by Close_ContinuePanel.
	/// </summary>
	int ContinuePanel_CloseCount;
	/// <summary>
	/// Subscribes before showing a 500-cash rewarded video; the callback unsubscribes itself.
	/// </summary>
	public void DoubleReward() {
		AdsManager.Instance.OnRewardedVideoCallBack+=DoubleRewardCallBack;
		AdsManager.Instance.ShowRewardedVideo(RewardType.Cash,500);
	}

	void DoubleRewardCallBack(RewardVideoResults _result,RewardType _rewardType,int _valueOfReward)
	{
		// Cash grows by the value the ad manager reports, and only for a completed cash video; any
		// other result gives nothing but still unsubscribes.
		if (_result.Equals(RewardVideoResults.Completed) && _rewardType.Equals(RewardType.Cash))
		{
			int cash = PlayerPrefs.GetInt("Cash") + _valueOfReward;
			PlayerPrefs.SetInt ("Cash", cash);
		}

		AdsManager.Instance.OnRewardedVideoCallBack-=DoubleRewardCallBack;
	}

	/// <summary>
	/// Set by PropsDiaCall to the pickup the player touched, and read in PropsRewardedCallBack.
	/// </summary>
	[HideInInspector]
	public GameObject PropPup;
	public GameObject PropsDia;
	public void PropsRewardedVedio() {
		if (AdsManager.Instance)
		{
			// Removing before adding keeps a single subscription even if the dialog is used twice.
			AdsManager.Instance.OnRewardedVideoCallBack-=PropsRewardedCallBack;
			AdsManager.Instance.OnRewardedVideoCallBack+=PropsRewardedCallBack;
			// Without a video ready, play resumes straight away; the handler stays subscribed, once,
			// until the next video finishes.
			if (AdsManager.Instance.HasRewardedVideo())
			{
				AdsManager.Instance.ShowRewardedVideo(RewardType.props,1);
			}
			else
			{
				Time.timeScale = 1f;
				JoyPad.GetComponent<EasyJoystick>().areaColor.a =1f;
				JoyPad.GetComponent<EasyJoystick>().touchColor.a = 1f;
			}
		}
		PropsDia.SetActive(false);
	}


	/// <summary>
	/// A completed props video gives 100 cash or, for a health prop, full health; any result
	/// resumes time and shows the joystick again.
	/// </summary>
	void PropsRewardedCallBack(RewardVideoResults result,RewardType rewardType,int value)
	{
		JoyPad.GetComponent<EasyJoystick>().areaColor.a = 1f;
		JoyPad.GetComponent<EasyJoystick>().touchColor.a = 1f;
		if (result.Equals(RewardVideoResults.Completed) && rewardType.Equals(RewardType.props))
		{
			if (PropPup.GetComponent<PropsPickUp>().propType.Equals(Props.cash))
			{
				int cash = PlayerPrefs.GetInt("Cash") + 100;
				PlayerPrefs.SetInt ("Cash", cash);
			}
			else if (PropPup.GetComponent<PropsPickUp>().propType.Equals(Props.health)){
				// A dead player, with HealthValue 0 or below, gets nothing.
				if (Player_BehaviourController.Instance.HealthValue>0f)
				{
					Player_BehaviourController.Instance.HealthValue=100f;
					Player_BehaviourController.Instance.LifeBar.fillAmount = 1f;
					Count_Health(Player_BehaviourController.Instance.HealthValue);
				}
			}
		}

		AdsManager.Instance.OnRewardedVideoCallBack-=PropsRewardedCallBack;
		Time.timeScale = 1f;
        JoyPad.GetComponent<EasyJoystick>().areaColor.a = 1f;
        JoyPad.GetComponent<EasyJoystick>().touchColor.a = 1f;
	}

	/// <summary>
	/// Closes the props dialog without a reward and undoes the pause set by PropsDiaCall.
	/// </summary>
	public void CancelDia() {
		PropsDia.SetActive(false);
		Time.timeScale = 1f;
		JoyPad.GetComponent<EasyJoystick>().areaColor.a = 1f;
		JoyPad.GetComponent<EasyJoystick>().touchColor.a = 1f;
	}
}
