/*
 * Controls one player character in a Unity scene. At start it reads the saved weapon unlock level
 * and enters an unarmed stealth pose. UI buttons arrive as strings and become animator parameters,
 * a cycled weapon state and enemy alerts. Each physics step eases a shared locomotion value into
 * every blend tree and carries out stealth approaches and wall-grab takedowns against the target
 * taken from Indicator. Collision callbacks apply damage from enemy hands, bars, dog bites and
 * bullets, and collect pickups that update PlayerPrefs and the life bar. Find_Cover must run
 * before the methods that leave cover, because only Find_Cover fills the button array those
 * methods walk.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Player_BehaviourController : MonoBehaviour
{
    /// <summary>
    /// Start assigns this only while it is still null, so when two players start, the first one
    /// keeps it.
    /// </summary>
    public static Player_BehaviourController Instance;
    /// <summary>
    /// WeaponChange_Btn cycles this Unarmed, Knife_Or_Rod, Pistol, Rifle and back to Unarmed,
    /// falling back to Unarmed when the next weapon is locked; attacks, muzzle flashes and hit
    /// colliders all branch on it.
    /// </summary>
    public State PlayerState;
    /// <summary>
    /// Only Idle and Crouch are ever assigned here, and Player_Idle, Player_Walk and Player_Run act
    /// only on those two values.
    /// </summary>
    [HideInInspector]
    public Behaviour PlayerBehaviour;
    [HideInInspector]
    
    public enum State
    {
        /// <summary>
        /// Declaration order matches the cycle in WeaponChange_Btn, which maps these states to
        /// animator Blend values 0, 0.25, 0.5 and 0.75.
        /// </summary>
        Unarmed,
        Knife_Or_Rod,
        Pistol,
        Rifle,
    }
    [HideInInspector]
    public enum Behaviour
    {
        /// <summary>
        /// Walk, Run and CrouchRun are declared but nothing in this class assigns them.
        /// </summary>
        Idle,
        Crouch,
        Walk,
        Run,
        CrouchRun
    }

    /// <summary>
    /// Unlock flags set from the saved "Weapon" level in Start, from Weapon_Picked, or from pickup
    /// collisions; WeaponChange_Btn skips any weapon whose flag is false.
    /// </summary>
    public bool KnifeORROD_Check;
    public bool Pistol_Check;
    public bool Rifle_Check;
    public bool Crawl_Check;
    public bool Crouch_Check;
    /// <summary>
    /// Btn_PressedChk is raised by every button except Crouch and cleared on release.
    /// Allow_BtnPress gates Attack, Throw, Call, Reload and Wall, and drops for 0.025 s after each
    /// release.
    /// </summary>
    public bool Btn_PressedChk, Allow_BtnPress;
    /// <summary>
    /// OnCollisionEnter accepts enemy melee and dog bites only while this is true. OnCollisionExit
    /// clears it and Kill_Colliders sets it again.
    /// </summary>
    public bool Col_Check;
    public bool Attack_BtnChk = true;
    public bool Stealth_Chk;
    /// <summary>
    /// Stealth_Attack sets this so that FixedUpdate fires the StealthKill trigger a single time
    /// once the player is within reach.
    /// </summary>
    public bool Once;
    /// <summary>
    /// Latch that limits StopStealth_Attack to one call after the stealth target becomes alerted;
    /// Stealth_Attack resets it.
    /// </summary>
    public bool Alert_StealthChk;
    public bool StealthMode_check, Canvas_Btn_chk;
    public bool In_Cover, InCoverTurn_Check;
    public bool PlayerDead;

    /// <summary>
    /// The Wall button sets WG_Left or WG_Right from L_TurnCheck, and FixedUpdate uses them to
    /// choose the sneak animation toward the grabbed enemy.
    /// </summary>
    public bool WallGrab_Chk, WG_Left, WG_Right;
    /// <summary>
    /// True after the last cover turn went left. Find_Cover also sets it, and it decides which grab
    /// side Enemy_Grab_Left or Enemy_Grab_Right uses.
    /// </summary>
    public bool L_TurnCheck;
    public bool Wall_AttackChk, Fight_AimCheck;
    public Animator Player_Anim;

    /// <summary>
    /// Snapshot of the animator Blend taken after each weapon change; button release and Prone_Up
    /// restore it.
    /// </summary>
    public float BlendValue;
    /// <summary>
    /// PlayerLastState_Var trails PlayerCurrentState_Var through a lerp in FixedUpdate, and the
    /// eased value feeds every blend tree.
    /// </summary>
    public float PlayerLastState_Var, HealthValue;
    
    /// <summary>
    /// Target locomotion value: 0 for crouch-walk or crouch-run, 0.25 crouch, 0.5 idle, 0.75 walk,
    /// 1 run.
    /// </summary>
    [HideInInspector]
    public float PlayerCurrentState_Var;

    /// <summary>
    /// WeaponNo indexes Weapons and Muzzles and selects the rifle-class variant: animator speed 2,
    /// 6 or 7 and the bullet type for values 0, 1 and 2. RockThrown counts Throw_Rock calls.
    /// </summary>
    public int WeaponNo , RockThrown;
    /// <summary>
    /// Bullets are aimed at PG_Aim. FixedUpdate overwrites Stealth_Aim from Indicator whenever
    /// Indicator exists.
    /// </summary>
    public GameObject PlayerCam, Hand1, Hand2, Knife, bar, Pistol, Rifle, Pistol_Muzzle, Bullet, BloodEffect, DogBite_BloodEffect, Aim, Bullet_FirePos, Stealth_Aim, PG_Aim, Rock, RayCast_Point, Wall_GrabPos;
    public GameObject Head,Grab_Target;
    public GameObject[] Weapons,Muzzles, CCTVS;
    /// <summary>
    /// Filled by Stealth_Attack with the active "Buttons" objects so that StopStealth_Attack can
    /// show the same ones again.
    /// </summary>
    GameObject[] Cam_Btns;
  
    /// <summary>
    /// B holds the bullet spawned last. Laser_switch is looked up by tag on every night-vision
    /// toggle.
    /// </summary>
    GameObject B,Laser_switch;
    /// <summary>
    /// Indices used here: 0 death, 1 hit, 2 knife swing, 3 punch, 4 pistol shot, 5 rifle shot, 6
    /// pickup, 7 reaching the stealth target, and 8 to 10 picked at random by Play_WallSound.
    /// </summary>
    public AudioClip[] PlayerSounds;
    public Image LifeBar, HeartBeat, DeadBeat;
    /// <summary>
    /// Cols holds the last alert-sphere result that Alerting_Enemy walks. R_AlertCols holds the
    /// 100-unit sphere used by Mislead_Enemy.
    /// </summary>
    public Collider[] Cols, R_AlertCols;
    [HideInInspector]
    public float Move_val;
    public GameObject mainCamera;
    /// <summary>
    /// Only Find_Cover assigns this. Leaving cover and kill_btnsOnGrab reuse the same array.
    /// </summary>
    GameObject[] Btns;
   
    /// <summary>
    /// Night-vision toggle that flips between 0 and 1. ActiveLasers reads it to show or hide
    /// lasers.
    /// </summary>
    int NVA_chk;
    /// <summary>
    /// Set to the "arrow1" object when lasers are enabled in level 4 and reused to hide it when
    /// they are turned off.
    /// </summary>
    GameObject A;
    /// <summary>
    /// Nearest Enemy or Dog found by Aim_Target; Attack uses it to choose the dog punch.
    /// </summary>
    GameObject Aim_toHit;
    /// <summary>
    /// Radius of the most recent Alert_Enemy call.
    /// </summary>
    int Dis_PVE;

    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        Allow_BtnPress = true;
        Player_Anim = gameObject.GetComponent<Animator>();
        PlayerState = State.Unarmed;
        // Starts at the idle value 0.5, so the first lerp steps do not move the blend trees.
        PlayerCurrentState_Var = 0.5f;
        HealthValue = 100;
        // Unlocks are cumulative. Level 1 gives the knife or rod, 2 adds the pistol, 3 adds the
        // rifle; 0 or any other value leaves everything locked.
        switch (PlayerPrefs.GetInt("Weapon"))
        {
            case 1 :
                KnifeORROD_Check = true;
            break;
               
            case 2 :
                KnifeORROD_Check = true;
                Pistol_Check = true;
            break;
                    
            case 3 :
                KnifeORROD_Check = true;
                Pistol_Check = true;
                Rifle_Check = true;
            break;
        }       
       
        Col_Check = true;
        Stealth_Chk = false;
        // After 0.5 s the NavMeshAgent is enabled and stealth mode entered, so play begins unarmed
        // with Blend at 1.
        StartCoroutine (Active_NAgent());
        Invoke ("Active_TR_Btn", 0.5f);
       
    }
    void Active_TR_Btn(){
    }
    /// <summary>
    /// Waits 0.5 s, then enables the agent and calls Player_StealthMode.
    /// </summary>
    IEnumerator Active_NAgent()
    {
        yield return new WaitForSeconds(0.5f);
        gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
        Player_StealthMode();
    }
    void FixedUpdate()
    {
        
        // The factor is 7.5 times the fixed step. At a 0.02 s step that is 0.15, so moving from
        // idle 0.5 toward run 1 gives 0.575 after one step and about 0.64 after two.
        PlayerLastState_Var = Mathf.Lerp(PlayerLastState_Var, PlayerCurrentState_Var, 7.5f * Time.fixedDeltaTime);
        AllBlendTrees_ValueChanger(PlayerLastState_Var);
        if (Indicator.Instance != null)
        {
            // This can become null whenever Indicator has no target, and that skips the whole
            // stealth block below.
            Stealth_Aim = Indicator.Instance.Target;
        }
        if (Stealth_Aim != null)
        {
            float DisBWPlayerNEnemy = Vector3.Distance(gameObject.transform.position, Stealth_Aim.transform.position) ;
            // Within 3 units of an unalerted target that is not yet a victim and not called, the
            // agent paths toward it, but only while the agent is active.
            if(DisBWPlayerNEnemy < 3f && Stealth_Aim.GetComponent<Enemy_Behaviour>().Alert_Chk == false && !Stealth_Aim.GetComponent<Enemy_Behaviour>().Victim && !Stealth_Aim.GetComponent<Enemy_Behaviour>().Called)
            {
                if(gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().isActiveAndEnabled)
                    gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().SetDestination(Stealth_Aim.transform.position);
            }
            // Stealth approach. Beyond 0.75 units the player faces the target, moves 2.5 units per
            // second (Time.deltaTime returns the fixed step inside FixedUpdate) and marks it as
            // victim. Inside 1.5 units both colliders are switched off. Within 0.75 units the
            // takedown fires.
            if (Stealth_Chk == true && Stealth_Aim.GetComponent<Enemy_Behaviour>().Alert_Chk == false)
            {
            
                if(DisBWPlayerNEnemy > 0.75f)
                {
                    transform.LookAt(Stealth_Aim.transform.position);
                    transform.Translate(Vector3.forward * 1f * 2.5f  * Time.deltaTime);
                    Player_Walk();
                    Stealth_Aim.GetComponent<Enemy_Behaviour>().Victim = true;
                    if (DisBWPlayerNEnemy < 1.5f)
                    {                      
                        Kill_EnemyCol();
                        Kill_Col_beforeReach();
                    }
                }
                else
                {
                    if (Once)
                    {
                        
                        // Once guards this block, so the trigger and the enemy's assassination
                        // call run a single time per Stealth_Attack.
                        Player_Anim.SetTrigger("StealthKill");
                        Stealth_Aim.GetComponent<EnemyCommonBehaviour>().Stealth_Assasinaiton();
                        Stealth_Aim.GetComponent<EnemyCommonBehaviour>().StopAllCoroutines();
                        Once = false;
                    }
                }


            }else if (Alert_StealthChk == false && Stealth_Chk == true)
            {
                // The target became alerted during a stealth attack. The latch stops
                // StopStealth_Attack from running again on every later step.
                Alert_StealthChk = true;
                StopStealth_Attack();
            }
            // Wall takedown set up by the Wall button. While the target is farther than 0.75 units
            // only the sneak animation plays; closer, the grab runs.
            if (Wall_AttackChk == true && Stealth_Aim.GetComponent<Enemy_Behaviour>().Alert_Chk == false)
            {

                if (DisBWPlayerNEnemy > 0.75f)
                {
                    if (WG_Left)
                    {
                        Player_Anim.SetBool("SneakLeft", true);

                    }
                    else if (WG_Right)
                    {
                        Player_Anim.SetBool("SneakRight", true);

                    }
                    Stealth_Aim.GetComponent<Enemy_Behaviour>().Victim = true;

                }
                else
                {
                    // The grab methods set Wall_AttackChk to true, and the line after them clears
                    // it. The grab therefore runs a single time even though FixedUpdate keeps
                    // running.
                    if (L_TurnCheck)
                    {
                        Enemy_Grab_Left();
                    }
                    else
                    {
                        Enemy_Grab_Right();
                    }
                    Wall_AttackChk = false;
                 
                }
            }
        }
        // In cover, SneakRight slides along local left and SneakLeft along local right at 0.5
        // units per second.
        if (In_Cover == true )
        {
            if (Player_Anim.GetBool("SneakRight"))
            {
                transform.Translate(Vector3.left * 0.5f * Time.deltaTime);
            }
            else if (Player_Anim.GetBool("SneakLeft"))
            {
                transform.Translate(Vector3.right * 0.5f * Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// Hides the target's FC object. FixedUpdate calls this on every step while the stealth
    /// approach is inside 1.5 units.
    /// </summary>
    public void Kill_EnemyCol()
    {
        print("1-5");
        Stealth_Aim.GetComponent<Enemy_Behaviour>().FC.SetActive(false);
    }
    /// <summary>
    /// Turns off the player's own capsule; StopStealth_Attack, or Return_Back_toLife after death,
    /// turns it back on.
    /// </summary>
    public void Kill_Col_beforeReach(){
        gameObject.GetComponent<CapsuleCollider>().enabled = false;
    }

    /// <summary>
    /// Parents the player under the parent of the target's Stealth_Pos and copies that pose, so the
    /// player then moves with it. StopStealth_Attack clears the parent again.
    /// </summary>
    public void ReachEnemy()
    {
        Play_Sound(PlayerSounds[7]);
        Stealth_Aim.GetComponent<Enemy_Behaviour>().Canvas.SetActive(false);
        Stealth_Aim.GetComponent<Enemy_Behaviour>().Enemy_E.SetActive(false);
        gameObject.transform.parent = Stealth_Aim.GetComponent<EnemyCommonBehaviour>().Stealth_Pos.transform.parent;
        gameObject.transform.position = Stealth_Aim.GetComponent<EnemyCommonBehaviour>().Stealth_Pos.transform.position;
        gameObject.transform.rotation = Stealth_Aim.GetComponent<EnemyCommonBehaviour>().Stealth_Pos.transform.rotation;
    }
    /// <summary>
    /// Steps to the next unlocked weapon. Example: from Pistol with Rifle_Check false the state
    /// becomes Unarmed and Blend 0. If stealth mode is on, Unarmed then sets Blend back to 1, and
    /// that 1 is what BlendValue records.
    /// </summary>
    public void WeaponChange_Btn()
    {
        // The player goes idle and every weapon object is turned off first, so each case only has
        // to enable the new weapon.
        PlayerIdle_Aiming();
        TurnOff_Weapon();
        switch (PlayerState)
        {
            case State.Unarmed :
                if (KnifeORROD_Check == true)
                {
                    PlayerState = State.Knife_Or_Rod;
                    Player_Anim.SetFloat("Blend", 0.25f); 
                    Knife.SetActive(true);
                    bar.SetActive(true);
                }
                break;
            case State.Knife_Or_Rod :
                if (Pistol_Check)
                {
                    PlayerState = State.Pistol;
                    Player_Anim.SetFloat("Blend", 0.5f);  
                    Pistol.SetActive(true);
                    PG_Aim.SetActive(true);
                    PlayerCam.transform.parent.GetComponent<MouseLooking_TC>().Weapon_Wield();
                }
                else
                {
                    PlayerState = State.Unarmed;
                    Player_Anim.SetFloat("Blend", 0f);
                    Active_TR_Btn();
                    Unarmed();
                }
                break;
            case State.Pistol :
                if (Rifle_Check == true)
                {
                    PlayerState = State.Rifle;
                    Player_Anim.SetFloat("Blend", 0.75f);
                    // Only the rifle-class weapon selected by WeaponNo is shown; WeaponNo must be
                    // a valid index into Weapons.
                    Weapons[WeaponNo].SetActive(true);
                    PG_Aim.SetActive(true);
                    PlayerCam.transform.parent.GetComponent<MouseLooking_TC>().Weapon_Wield();
                }
                else
                {
                    PlayerState = State.Unarmed;
                    Player_Anim.SetFloat("Blend", 0f);
                    Active_TR_Btn();
                    Unarmed();
                }
                break;
            case State.Rifle :
                PlayerState = State.Unarmed;
                Player_Anim.SetFloat("Blend", 0f);
                break;
        }
        // Read back from the animator so that any Blend change made inside Unarmed is captured
        // too.
        BlendValue = Player_Anim.GetFloat("Blend");
    }
    /// <summary>
    /// Hides the weapon meshes but leaves PG_Aim and the camera's wield state as they are;
    /// Find_Cover uses this.
    /// </summary>
    void TurnOff_Weapon_Incover()
    {
        Knife.SetActive(false);
        bar.SetActive(false);
        Pistol.SetActive(false);
        Weapons[WeaponNo].SetActive(false);
    }
    /// <summary>
    /// Also hides the aim object and tells the camera rig to leave weapon view. Weapons and
    /// WeaponNo must be set up before this runs, because Start reaches it through
    /// Player_StealthMode.
    /// </summary>
    void TurnOff_Weapon()
    {
        Knife.SetActive(false);
        bar.SetActive(false);
        Pistol.SetActive(false);
        Weapons[WeaponNo].SetActive(false);
        PG_Aim.SetActive(false);
        PlayerCam.transform.parent.GetComponent<MouseLooking_TC>().Weapon_UnWield();
    }
    /// <summary>
    /// Blend 1 selects the stealth pose; the Blend values 0 to 0.75 select the unarmed and weapon
    /// poses.
    /// </summary>
    public void Player_StealthMode()
    {
        StealthMode_check = true;
        Player_Anim.SetFloat("Blend", 1f);
        PlayerState = State.Unarmed;
        TurnOff_Weapon();
    }
    public void Turn_off_stealthMode()
    {
        StealthMode_check = false;
        Player_Anim.SetFloat("Blend", 0);
        PlayerState = State.Unarmed;
        TurnOff_Weapon();
    }
    /// <summary>
    /// Dispatches on the button name; unknown names fall through without effect except for the
    /// Btn_PressedChk update at the end.
    /// </summary>
    public void PlayerBehaviour_OnBtn(string Btn)
    {
        switch (Btn)
        {
            // Toggles crouch: crouching sets 0.25, standing sets 0.5, and FixedUpdate eases toward
            // the new value.
            case "Crouch" :
                if (Crouch_Check == false)
                {
                    PlayerBehaviour = Behaviour.Crouch;
                    PlayerCurrentState_Var = 0.25f;
                    Crouch_Check = true;
                }
                else
                {
                    PlayerBehaviour = Behaviour.Idle;
                    PlayerCurrentState_Var = 0.5f;
                    Crouch_Check = false;
                }
                break;
            case "Prone_Down" :
                Crawl_Check = true;
                Player_Anim.SetBool("Prone_Crouch", false);
                Player_Anim.SetBool("Crouch_Prone", true);
                Player_Anim.SetFloat("Blend",1f);
                break;
            case "Prone_Up" :
                Crawl_Check = false;
                Player_Anim.SetBool("Crouch_Prone", false);
                Player_Anim.SetBool("Prone_Crouch", true);
                // Restores the weapon Blend saved by WeaponChange_Btn, which Prone_Down had
                // replaced with 1.
                Player_Anim.SetFloat("Blend", BlendValue);  
                
                break;
            // Each weapon alerts enemies in its own radius: 6 unarmed, 7 knife or rod, 8 pistol, 9
            // rifle.
            case "Attack" :
                if (Allow_BtnPress == true)
                {
                    switch (PlayerState)
                    {
                        case State.Unarmed :
                            Aim_Target();
                           
                            
                            // The hit collider stays on until button release or Weapon_Disactive2
                            // turns it off.
                            Hand1.GetComponent<BoxCollider>().enabled = true;
                            Alert_Enemy(6);
                            if (Aim_toHit != null && Aim_toHit.tag == "Dog")
                            {
                                Player_Anim.SetBool("PunchDog", true);
                            }else
                            Player_Anim.SetBool("Punch", true);

                            break;
                        case State.Knife_Or_Rod :
                            Aim_Target();
                           
                            Knife.GetComponent<BoxCollider>().enabled = true;
                            Alert_Enemy(7);
                            if (Aim_toHit != null && Aim_toHit.tag == "Dog")
                            {
                                Player_Anim.SetBool("PunchDog", true);
                            }
                            else
                                Player_Anim.SetBool("Rod_Knife_Attack", true);
                                
                            break;
                        case State.Pistol :
                            Player_Anim.SetBool("PistolShoot", true);
                            Alert_Enemy(8);
                            break;
                        case State.Rifle :
                            // Raises the animator speed so the rifle-class shoot loop plays 2, 6
                            // or 7 times faster; release puts it back to 1.
                            switch (WeaponNo)
                            {
                                case 0:
                                    Player_Anim.speed = 2;
                                        break;
                                case 1:
                                    Player_Anim.speed = 6;
                                    break;
                                case 2:
                                    Player_Anim.speed = 7;
                                        break;
                            }
                            Player_Anim.SetBool("RifleShoot", true);
                            Alert_Enemy(9);
                            break;
                    }
                    Player_Anim.SetTrigger("Attack");
                    Btn_PressedChk = false;
                }
                // Set after the switch, so Aim_Target searches for a target only from the second
                // Attack press onward.
                Fight_AimCheck = true;
                break;
            case "Throw" :
                if (Allow_BtnPress == true)
                {
                    Player_Anim.SetTrigger("Throw");
                    Unarmed();
                    MonoBehaviour.print("Watta phenk bc");
                }
                break;
            case "Call" : 
                if(Allow_BtnPress == true)
                {
                    // Passing the player itself sends the first enemy found within 100 units
                    // toward the player's position.
                    Mislead_Enemy(this.gameObject);
                    Btn_PressedChk = false;
                }
                break;
            case "Reload" :
                if (Allow_BtnPress == true)
                {
                    if (PlayerState == State.Pistol)
                    {
                        Player_Anim.SetTrigger("R_Pistol");
                    }
                    else if (PlayerState == State.Rifle)
                    {
                        Player_Anim.SetTrigger("R_Rifle");
                    }
                }
                break;
            // Requires a current Stealth_Aim. It freezes the enemy's agent, turns the enemy toward
            // the cover side, and leaves FixedUpdate to play the sneak and grab.
            case "Wall" :
                if (Allow_BtnPress == true)
                {
                    WallGrab_Chk = true;
                    Wall_AttackChk = true;
                    Stealth_Aim.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                    if (L_TurnCheck)
                    {
                        WG_Right = false;
                        WG_Left = true;
                        Stealth_Aim.GetComponent<Enemy_Behaviour>().EnemyTurn("Left");

                    }
                    else
                    {
                        WG_Left = false;
                        WG_Right = true;
                        Stealth_Aim.GetComponent<Enemy_Behaviour>().EnemyTurn("Right");

                    }
                }
                break;
        }
        // Runs whether or not Allow_BtnPress let the action through.
        if (Btn != "Crouch")
        {
            Btn_PressedChk = true;
        }
    }
    /// <summary>
    /// The sneak bools are cleared 0.5 s after the grab, the camera moves, and the on-screen
    /// buttons are hidden.
    /// </summary>
    void Enemy_Grab_Left()
    {
        Wall_AttackChk = true;
        gameObject.transform.LookAt(Stealth_Aim.transform.position);
        Player_Anim.SetTrigger("GrabLeft");
        Stealth_Aim.GetComponent<Enemy_Behaviour>().EnmeyGrabbed_Wall("Left");
        Invoke("Stop_LR",0.5f);
        PlayerCam.transform.parent.gameObject.GetComponent<Camera_Follow>().Change_CamPos();
        kill_btnsOnGrab();
    }
    void Enemy_Grab_Right()
    {
        Wall_AttackChk = true;
        gameObject.transform.LookAt(Stealth_Aim.transform.position);
        Player_Anim.SetTrigger("GrabRight");
        Stealth_Aim.GetComponent<Enemy_Behaviour>().EnmeyGrabbed_Wall("Right");
        Invoke("Stop_LR", 0.5f);
        PlayerCam.transform.parent.gameObject.GetComponent<Camera_Follow>().Change_CamPos();
        kill_btnsOnGrab();

    }
    /// <summary>
    /// Walks the Btns array that Find_Cover filled, deactivating each button.
    /// </summary>
    void kill_btnsOnGrab(){
        GameObject[] Bts = GameObject.FindGameObjectsWithTag ("Buttons");
        foreach (GameObject bt in Btns){
            MonoBehaviour.print(bt.gameObject.name);
            bt.SetActive(false);
        }
    }
    void Stop_LR(){
        Player_Anim.SetBool("SneakLeft", false);
        Player_Anim.SetBool("SneakRight", false);

    }
    /// <summary>
    /// The stealth check runs before the state is reset, so stealth Blend 1 is restored only when
    /// the player was already unarmed. Example: calling from Pistol keeps the current Blend.
    /// </summary>
    public void Unarmed()
    {
        if (StealthMode_check == true && PlayerState == State.Unarmed)
        {
            Player_StealthMode();
        }
         PlayerState = State.Unarmed;
        TurnOff_Weapon();
    }
    
    /// <summary>
    /// Only this method assigns Btns. FindGameObjectsWithTag returns active objects only, so
    /// buttons that are already hidden are not cached and will not be re-shown.
    /// </summary>
    public void Find_Cover()
    {
        Player_Anim.SetTrigger("TakeCover");
        Btns = GameObject.FindGameObjectsWithTag ("Buttons");
        foreach (GameObject bt in Btns){
            bt.SetActive(false);
            
        }
        In_Cover = true;
        L_TurnCheck = true;
        Attack_BtnChk = false;
        PlayerCam.transform.parent.gameObject.GetComponent<Camera_Follow>().Change_CamPos();
        TurnOff_Weapon_Incover();

    }
    public void Rotate_withWall()
    {
    }
    /// <summary>
    /// Re-shows every cached button except "TakeCover", then unarms and moves the camera back.
    /// </summary>
    public void MoveOut_Cover()
    {
        Player_Anim.SetTrigger("MoveOut_Cover");
        In_Cover = false;
        Active_TR_Btn();
        InCoverTurn_Check = false;
        Player_Anim.SetBool("SneakRight", false);
        Player_Anim.SetBool("SneakLeft", false);
          Btn_PressedChk = false;
        Attack_BtnChk = true;
        foreach (GameObject bt in Btns){
            if (bt.name != "TakeCover") {
                bt.SetActive(true);
            }
        }
        WallGrab_Chk = false;

        Unarmed();
        PlayerCam.transform.parent.gameObject.GetComponent<Camera_Follow>().Change_CamPos();
    }
    /// <summary>
    /// Same as MoveOut_Cover but without the exit trigger, the camera change or the Btn_PressedChk
    /// reset; Damage uses it after a hit while unarmed in cover.
    /// </summary>
    public void MoveOut_CoverAfterGrab()
    {
        In_Cover = false;
       Active_TR_Btn();
        InCoverTurn_Check = false;
        Player_Anim.SetBool("SneakRight", false);
        Player_Anim.SetBool("SneakLeft", false);
        WallGrab_Chk = false;
        Attack_BtnChk = true;
        foreach (GameObject bt in Btns){
            if (bt.name != "TakeCover") {
                bt.SetActive(true);
            }
        }
        Unarmed();
    }
    /// <summary>
    /// InCoverTurn_Check records facing, so the turn trigger fires only when the side actually
    /// changes. Example: pressing right twice fires TC_TurnLR once.
    /// </summary>
    public void InCover_TurnRight()
    {
       if (!InCoverTurn_Check )
        {
            Player_Anim.SetTrigger("TC_TurnLR");
            InCoverTurn_Check = true;
        }
        Player_Anim.SetBool("SneakRight", true);
        L_TurnCheck = false;
    }
    public void InCover_TurnLeft()
    {
        if (InCoverTurn_Check)
        {
            Player_Anim.SetTrigger("TC_TurnRL");
            InCoverTurn_Check = false;
        }
        Player_Anim.SetBool("SneakLeft", true);
        L_TurnCheck = true;
    }
    public void InCover_Idle()
    {
        Player_Anim.SetBool("SneakRight", false);
        Player_Anim.SetBool("SneakLeft", false);
    }
    /// <summary>
    /// Each press toggles the screen overlay. When a "LaserSwitch" object exists, the lasers follow
    /// the new state.
    /// </summary>
    public void NightVisionActive_Btn()
    {
        Laser_switch = GameObject.FindGameObjectWithTag("LaserSwitch");

        if (NVA_chk == 0)
        {
            NVA_chk = 1;
            PlayerCam.GetComponent<UnityStandardAssets.ImageEffects.ScreenOverlay>().enabled = true;
        }
        else
        {
            NVA_chk = 0;
            PlayerCam.GetComponent<UnityStandardAssets.ImageEffects.ScreenOverlay>().enabled = false;
        }
        if (Laser_switch)
        {
            ActiveLasers();
        }
    }
    /// <summary>
    /// Night vision on shows the turret renderers, its capsule collider and every "Laser" line; off
    /// hides them. In level 4 it also shows or hides the arrow found when enabling.
    /// </summary>
    private void ActiveLasers()
    {
        MeshRenderer[] TurretRend = Laser_switch.GetComponentsInChildren<MeshRenderer>();
        CapsuleCollider LaserCollider = Laser_switch.GetComponentInChildren<CapsuleCollider>();
        GameObject[] LaserLineRend = GameObject.FindGameObjectsWithTag("Laser");
       
        if (NVA_chk == 1)
        {
            LaserCollider.enabled = true;
            foreach (MeshRenderer ChildrenRend in TurretRend)
            {
                ChildrenRend.enabled = true;
            }
            foreach (GameObject LineRend in LaserLineRend)
            {
                LineRend.GetComponent<LineRenderer>().enabled = true;
            }
            if (Game_Controller.Instance.LevelNo == 4)
            {
                A = GameObject.Find("arrow1");
                A.GetComponent<MeshRenderer>().enabled = true;
            }
        }
        else
        {
            LaserCollider.GetComponent<CapsuleCollider>().enabled = false;
            LaserCollider.enabled = false;
            foreach (MeshRenderer ChildrenRend in TurretRend)
            {
                ChildrenRend.enabled = false;
            }

            foreach (GameObject LineRend in LaserLineRend)
            {
                LineRend.GetComponent<LineRenderer>().enabled = false;
            }
            if (Game_Controller.Instance.LevelNo == 4)
            {
                A.GetComponent<MeshRenderer>().enabled = false;
            }
        }
    }
    /// <summary>
    /// Picks the nearest Enemy or Dog within 5 units. Dis starts at 10, so the first hit always
    /// qualifies. Example: enemies at 4 and 2 units leave Aim on the one at 2 whatever the order.
    /// The punch bools follow the current nearest target.
    /// </summary>
    void Aim_Target()
    {
        if(Fight_AimCheck == true)
        {
        Aim = null;
        Collider[] Cols;
        Cols = Physics.OverlapSphere(gameObject.transform.position, 5f);
        float Dis = 10;
        foreach (Collider CL in Cols)
        {
            if (CL.gameObject.tag == "Enemy" ||CL.gameObject.tag == "Dog")
            {
                GameObject E = CL.gameObject;
                if (Vector3.Distance(gameObject.transform.position, E.transform.position) < Dis)
                {
                    Dis = Vector3.Distance(gameObject.transform.position, E.transform.position);
                    Aim = E;
                }
                gameObject.transform.LookAt(Aim.transform.position);
                    
                Aim_toHit = Aim;

                    if (Aim_toHit != null && Aim_toHit.tag == "Dog")
                    {
                        Player_Anim.SetBool("Punch", false);
                        Player_Anim.SetBool("Rod_Knife_Attack", false);
                        Player_Anim.SetBool("PunchDog", true);
                    }
                    else
                    {
                        
                        Player_Anim.SetBool("PunchDog", false);
                       
                        switch (PlayerState)
                        {
                            case State.Unarmed :
                                Player_Anim.SetBool("Punch", true);
                                break;
                            case State.Knife_Or_Rod:
                                Player_Anim.SetBool("Rod_Knife_Attack", true);
                                break;

                        }
                    }

                
            }
        }
        
    }
    }
    /// <summary>
    /// Like Aim_Target but matches only the "Enemy" tag and sets no animator bools; nothing in this
    /// class calls it.
    /// </summary>
    void Aim_AssinationTarget()
    {
         Aim = null;
        Collider[] Cols;
        Cols = Physics.OverlapSphere(gameObject.transform.position, 5f);
        float Dis = 10;
        foreach (Collider CL in Cols)
        {
            if (CL.gameObject.tag == "Enemy")
            {
                GameObject E = CL.gameObject;
                if (Vector3.Distance(gameObject.transform.position, E.transform.position) < Dis)
                {
                    Dis = Vector3.Distance(gameObject.transform.position, E.transform.position);
                    Aim = E;

                }
                gameObject.transform.LookAt(Aim.transform.position);
            }
        }
    }
    /// <summary>
    /// R is a radius in world units. Stored colliders are handed to Alerting_Enemy through the
    /// shared Cols field.
    /// </summary>
    public void Alert_Enemy(int R)
    {
        Cols = Physics.OverlapSphere(gameObject.transform.position, R);
        Alerting_Enemy();
        Dis_PVE = R;
    }
    /// <summary>
    /// Spawns a rock at Hand2 with the player's rotation, gives it a Rigidbody and pushes it with
    /// force 500 along its own forward axis.
    /// </summary>
    void Throw_Rock()
    {
        GameObject RockObj;
        RockObj = Instantiate(Rock, Hand2.transform.position, Quaternion.identity);
        RockObj.transform.eulerAngles = gameObject.transform.eulerAngles;
        RockObj.AddComponent<Rigidbody>();
        RockObj.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 500);
        RockThrown++;
    }
    /// <summary>
    /// Only the first collider carrying Enemy_Behaviour is called. OverlapSphere does not sort by
    /// distance, so it is not necessarily the closest; MaxCalled just counts the rest.
    /// </summary>
    public void Mislead_Enemy(GameObject Obj)
    {
        int MaxCalled = 0;
        R_AlertCols = Physics.OverlapSphere(Obj.transform.position, 100);
        foreach (Collider RC in R_AlertCols)
        {
            if (RC.gameObject.GetComponent<Enemy_Behaviour>()!=null)
            {
                if (MaxCalled == 0)
                {
                    RC.gameObject.GetComponent<Enemy_Behaviour>().Enemy_Called(Obj);
                }
                MaxCalled++;
            }
        }
        Play_WallSound();
    }
    /// <summary>
    /// Alerts enemies and dogs inside the last alert sphere that are not alerted already; enemies
    /// also must not be dead.
    /// </summary>
    void Alerting_Enemy()
    {
        foreach (Collider C in Cols)
        {
           
            UnityEngine.AI.NavMeshPath path = new UnityEngine.AI.NavMeshPath();
           
            if (C.gameObject.GetComponent<Enemy_Behaviour>() != null && !C.gameObject.GetComponent<Enemy_Behaviour>().Alert_Chk && path.status == UnityEngine.AI.NavMeshPathStatus.PathComplete && !C.gameObject.GetComponent<Enemy_Behaviour>().Death_Chk)
            {
                C.gameObject.GetComponent<Enemy_Behaviour>().Alert();
            }

            if (C.gameObject.GetComponent<DogBehaviour>() != null && !C.gameObject.GetComponent<DogBehaviour>().Alert_Chk)
            {
                C.gameObject.GetComponent<DogBehaviour>().Alert();
            }
        }
    }

    /// <summary>
    /// While crawling, only the Crawl bool is cleared and the locomotion value is kept.
    /// </summary>
    public void Player_Idle()
    {
        if (!Crawl_Check)
        {
            switch (PlayerBehaviour)
            {
                case Behaviour.Idle:
                    PlayerCurrentState_Var = 0.5f;
                    break;
                case Behaviour.Crouch:
                    PlayerCurrentState_Var = 0.25f;
                    break;
            }
        }
        else
        {
            Player_Anim.SetBool("Crawl", false);
        }
    }
    /// <summary>
    /// Standing gives walk 0.75 and crouching gives 0; Player_Run uses 1 and 0 the same way.
    /// </summary>
    public void Player_Walk()
    {
        switch (PlayerBehaviour)
        {
            case Behaviour.Idle:
                PlayerCurrentState_Var = 0.75f;
                break;
            case Behaviour.Crouch:
                PlayerCurrentState_Var = 0;
                break;
        }
    }
    
    public void Player_Crawl()
    {
        Player_Anim.SetBool("Crawl", true);
        Player_Anim.SetFloat("Blend", 1f);      
    }
    public void Player_Run()
    {
        switch (PlayerBehaviour)
        {
            case Behaviour.Idle:
                PlayerCurrentState_Var = 1f;
                break;
            case Behaviour.Crouch:
                PlayerCurrentState_Var = 0;
                break;
        }
    }
    /// <summary>
    /// Sets unlock flags only and does not touch the saved "Weapon" level.
    /// </summary>
    public void Weapon_Picked(string Weapon)
    {
        switch (Weapon)
        {
            case "Knife_Rod" :
                KnifeORROD_Check = true;
                break;
            case "Pistol" :
                Pistol_Check = true;
                break;
            case "Rifle" :
                Rifle_Check = true;
                break;
        }
    }

    /// <summary>
    /// Resets the locomotion value and every attack bool, restores the weapon Blend and animator
    /// speed, and turns off both hand colliders.
    /// </summary>
    public void PlayerBehaviour_OnBtnReleased()
    {
        if (Allow_BtnPress == true)
        {
            switch (PlayerBehaviour)
            {
                case Behaviour.Idle:
                    PlayerBehaviour = Behaviour.Idle;
                    PlayerCurrentState_Var = 0.5f;
                    break;
                case Behaviour.Crouch:
                    PlayerBehaviour = Behaviour.Crouch;
                    PlayerCurrentState_Var = 0.25f;
                    break;
            }
            Player_Anim.SetBool("Crawl", false);
            Player_Anim.SetBool("Punch", false);
            Player_Anim.SetBool("Rod_Knife_Attack", false);
            Player_Anim.SetBool("PistolShoot", false);
            Player_Anim.SetBool("RifleShoot", false);
            Player_Anim.SetBool("PunchDog", false);
            Player_Anim.SetFloat("Blend", BlendValue);
            
            Player_Anim.speed = 1;
            Hand1.GetComponent<BoxCollider>().enabled = false;
            Hand2.GetComponent<BoxCollider>().enabled = false;
            
        }
        // Buttons are blocked for 0.025 s after each release.
        Btn_PressedChk = false;
        Allow_BtnPress = false;
        StartCoroutine(AllowBtn_Press());
    }
    IEnumerator AllowBtn_Press()
    {
        yield return new WaitForSeconds(0.025f);
        Allow_BtnPress = true;
    }

    /// <summary>
    /// Writes the same eased value to all five parameters, so whichever tree Blend selects gets it.
    /// </summary>
    void AllBlendTrees_ValueChanger(float Val)
    {
        Player_Anim.SetFloat("Unarmed", Val);
        Player_Anim.SetFloat("Knife", Val);
        Player_Anim.SetFloat("Pistol", Val);
        Player_Anim.SetFloat("Rifle", Val);
        Player_Anim.SetFloat("Stealth", Val);

    }
    /// <summary>
    /// Spawns a bullet at the active muzzle aimed at PG_Aim and sets its type. Only the pistol and
    /// rifle variant 0 play a shot sound here.
    /// </summary>
    public void StartFlash()
    {
        
        switch (PlayerState)
        {
            case State.Pistol :
                Pistol_Muzzle.SetActive(true);
                Pistol_Muzzle.GetComponent<ParticleSystem>().Play();
                B = Instantiate(Bullet, Pistol_Muzzle.transform.position, gameObject.transform.rotation);                
                B.transform.LookAt(PG_Aim.transform.position);
                B.GetComponent<Bullet_Move>().BT = Bullet_Move.BulletType.PistolBullet;
                Play_Sound(PlayerSounds[4]);   // play pistol fire sound              
                break;
          
            case State.Rifle :
               Muzzles[WeaponNo].SetActive(true);
                Muzzles[WeaponNo].GetComponent<ParticleSystem>().Play();
                Muzzles[WeaponNo].transform.LookAt(PG_Aim.transform.position);
                B = Instantiate(Bullet, Muzzles[WeaponNo].transform.position, gameObject.transform.rotation);
                B.transform.LookAt(PG_Aim.transform.position);
                switch (WeaponNo)
                {
                    case 0 :
                        B.GetComponent<Bullet_Move>().BT = Bullet_Move.BulletType.RifleBullet;
                        Play_Sound(PlayerSounds[5]);   // play rifle fire sound 

                        break;
                    case 1 :
                        B.GetComponent<Bullet_Move>().BT = Bullet_Move.BulletType.SMGBullet;
 
                        break;
                    case 2 :
                        B.GetComponent<Bullet_Move>().BT = Bullet_Move.BulletType.MachineGunBullet;
                         
                        break;
                }
                break;
        }
          
    }
    /// <summary>
    /// Stops and hides the muzzle that StartFlash turned on for the current state.
    /// </summary>
    public void EndFlash()
    {
        switch (PlayerState)
        {
            case State.Pistol :
                Pistol_Muzzle.GetComponent<ParticleSystem>().Stop();
                Pistol_Muzzle.SetActive(false);
                break;

            case State.Rifle :
                Muzzles[WeaponNo].GetComponent<ParticleSystem>().Stop();
                Muzzles[WeaponNo].SetActive(false);
                break;

        }
    }
      
    public void Hit()
    {
        BloodEffect.GetComponent<ParticleSystem>().Play();
        hideHitEffect();

    }
    public void DogBite()
    {
        DogBite_BloodEffect.GetComponent<ParticleSystem>().Play();
        hideHitEffect();

    }
    /// <summary>
    /// Buttons stay marked pressed until Remove_HitEffects runs 1 s later and sends the Go trigger.
    /// </summary>
    public void hideHitEffect()
    {
        Btn_PressedChk = true;
        StartCoroutine(Remove_HitEffects());
    }
    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, three cases pass: a hand or bar whose root is
    /// tagged Enemy while Col_Check holds, "bone1" under a Dog root while Col_Check holds, or any
    /// "EnemyBullet" with no Col_Check test.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {       
        if ((collision.gameObject.name == "mixamorig:RightHand" || collision.gameObject.name == "mixamorig:LeftHand" || collision.gameObject.name == "Bar") && collision.gameObject.transform.root.tag == "Enemy" && Col_Check == true || (collision.gameObject.name == "bone1" && collision.gameObject.transform.root.tag == "Dog" && Col_Check == true || collision.gameObject.name == "EnemyBullet"))
        {
              // Turns off the hitting collider so the same contact cannot deal damage twice.
              if (collision.gameObject.name == "EnemyBullet"){
                collision.gameObject.GetComponent<SphereCollider>().enabled = false;
            }
            else {
                collision.gameObject.GetComponent<BoxCollider>().enabled = false;
            }
			StopCoroutine(Remove_HitEffects());
            if (collision.gameObject.name == "bone1")
            {
                 DogBite();
            }else
			Hit();
            // Damage per source: right hand 5, bar 5.5, dog bone 4, bullet 6. A left hand passes
            // the filter and plays the hit effect but has no case here.
            switch (collision.gameObject.name)
            {
                case "mixamorig:RightHand" :
                    Damage(5f);
                    Kill_Colliders(collision);
                    break;
                case "Bar" :
                    Damage(5.5f);
                    Kill_Colliders(collision);
                    break;
                case "bone1" :
                    Damage(4f);
                    Kill_Colliders(collision);
                    break;
                case "EnemyBullet" :
                    Damage(6f);
                    Kill_Colliders(collision);
                    break;
             }
            if (Stealth_Chk)
            {
                 if (collision.gameObject.transform.root != Stealth_Aim || collision.gameObject != Stealth_Aim)
                {
                    StopStealth_Attack();
                }
            }
            // A hit while in cover also calls Change_CamPos on the camera rig.
            if(In_Cover == true)
            {
                PlayerCam.transform.parent.gameObject.GetComponent<Camera_Follow>().Change_CamPos();
            }
        }
        // Pickups tagged "DO" are matched by clone name. Every "DO" object then plays sound 6 and
        // is destroyed, even when its name matches no case.
        if (collision.gameObject.tag == "DO")
        {
            switch (collision.gameObject.name)
            {

                case "Bar(Clone)" :
                    // Saved levels only rise through pickups. A bar sets level 1 from below 2, a
                    // pistol sets 2 from below 3, and a rifle always sets 3. Example: a level 3
                    // player who picks up a pistol stays at 3.
                    if (PlayerPrefs.GetInt("Weapon") < 2)
                    {
                        if (PlayerPrefs.GetInt("Weapon") < 2)
                        {
                            StartCoroutine(Hide_Msg());
                        }
                        PlayerPrefs.SetInt("WeaponPicked", 1);
                        PlayerPrefs.SetInt("Weapon", 1);
                        KnifeORROD_Check = true;


                    }

                    break;

                case "Pistol(Clone)" :
                    if (PlayerPrefs.GetInt("Weapon") < 3)
                    {
                        PlayerPrefs.SetInt("Weapon", 2);
                        Pistol_Check = true;

                    }
                    break;
                case "Rifle(Clone)" :
                    PlayerPrefs.SetInt("Weapon", 3);
                    Rifle_Check = true;

                    break;
                case "Key(Clone)" :
                    Game_Controller.Instance.Level_Complete();
                    break;
                case "Money(Clone)":
                    // Adds 100 to the saved cash and lets GameManager react when it exists.
                    PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 100);
                    if (GameManager.Instance)
                    {
                        GameManager.Instance.Cash_Picked();
                    }
                    break;
                case "HealthBox(Clone)":
                    HealthValue = 100;
                    LifeBar.fillAmount = 1;
                    if (HealthValue > 0 && GameManager.Instance)
                    {
                        GameManager.Instance.Count_Health(HealthValue, 0);
                    }
                    break;

            }
            Play_Sound(PlayerSounds[6]);
            Destroy(collision.gameObject);
        }

        //health box trigger
        if (collision.gameObject.tag.Equals("HealthBox"))
        {


            // This path deactivates the pickup's parent instead of destroying it and plays the
            // health sound through the GameController singleton.
            HealthValue = 100;
            LifeBar.fillAmount = 1;
                if (HealthValue > 0 )
                {
                    if (GameManager.Instance)
                    {
                        GameManager.Instance.Count_Health(HealthValue, 0);
                    }
                   
                    collision.gameObject.transform.parent.gameObject.SetActive(false);
                    
                    if (Singleton<GameController>.Instance.soundController)
                    {
                        Singleton<GameController>.Instance.soundController.PlayHealthPickUPSound();
                    }
                }
        }
    }
    /// <summary>
    /// Disables the collider involved in the hit and sets Col_Check back to true.
    /// </summary>
    void Kill_Colliders(Collision collision)
    {
        collision.collider.enabled = false;
        Col_Check = true;
    }
    IEnumerator Hide_Msg()
    {
        yield return new WaitForSeconds(1.5f);
    }
    

        /// <summary>
        /// When an enemy-rooted hand, head or bar leaves contact, Col_Check is cleared, and the
        /// enemy melee and dog checks in OnCollisionEnter fail until Kill_Colliders sets it again.
        /// </summary>
        void OnCollisionExit(Collision collision)
    {

    	if (collision.gameObject.name == "mixamorig:RightHand" || collision.gameObject.name == "STANDARD_WOLF_ Head" || collision.gameObject.name == "mixamorig:LeftHand" || collision.gameObject.name == "Bar")
    	{

            if (collision.gameObject.transform.root.tag == "Enemy")
            {
                Col_Check = false;
            }
        }     
    }
    /// <summary>
    /// Health is tested before subtracting, so death comes on the first hit that arrives with
    /// health already at 0 or below. Example: at 5, a bullet leaves -1 and only plays Hit; the next
    /// hit kills. Each point of damage removes 0.01 from the life bar and adds 0.01 to the
    /// heartbeat speed.
    /// </summary>
    public void Damage(float D)
    {
        if(HealthValue <= 0)
        {
            StopAllCoroutines();
            HeartBeat.enabled = false;
            DeadBeat.enabled = true;
            gameObject.GetComponent<CapsuleCollider>().enabled = false;
            Play_Sound(PlayerSounds[0]);

            Player_Anim.SetTrigger("Death");
            PlayerDead = true;
            Game_Controller.Instance.Level_GameOver("ENEMY");

        }else if(HealthValue > 0)
        {
            Play_Sound(PlayerSounds[1]);
            Player_Anim.SetTrigger("Hit");
            HealthValue -= D;           
            float i = D / 100f;
           
            HeartBeat.GetComponent<Animator>().speed += i;
            LifeBar.fillAmount -= i;
            if (HealthValue > 0 && GameManager.Instance)
            {
                GameManager.Instance.Count_Health(HealthValue, 0);
            }
        }
        // Taking damage in cover with no weapon wielded pushes the player out of cover.
        if (!PlayerCam.gameObject.transform.parent.gameObject.GetComponent<MouseLooking_TC>().Weapon_Weilded && In_Cover  )
        {
           MoveOut_CoverAfterGrab();
        }
        // Damage during a stealth grab drops the target and ends the attack.
        if (Grab_Target)
        {
             Grab_Target = null;
            StopStealth_Attack();
        }
      
    }
    IEnumerator Remove_HitEffects()
    {
       
        yield return new WaitForSeconds(1f);
        Player_Anim.SetTrigger("Go");
        Allow_BtnPress = true;
        Btn_PressedChk = false;
        
    }
    /// <summary>
    /// Unarmed turns on Hand2 here (Hand1 is turned on at the Attack press); knife or rod turns on
    /// the blade collider. Each plays its swing sound.
    /// </summary>
    public void Weapon_Active()
    {
        switch (PlayerState)
        {
            case State.Unarmed:
                Hand2.GetComponent<BoxCollider>().enabled = true;
                Play_Sound(PlayerSounds[3]);
                break;
            case State.Knife_Or_Rod:
                Knife.GetComponent<BoxCollider>().enabled = true;
                Play_Sound(PlayerSounds[2]);
                break;
        }
    }
    public void Weapon_Disactive()
    {
        switch (PlayerState)
        {
            case State.Unarmed:
                break;
            case State.Knife_Or_Rod:
                break;
        }
    }
    /// <summary>
    /// Turns off the hit colliders for the current melee state; Stealth_Attack calls it before
    /// grabbing.
    /// </summary>
    public void Weapon_Disactive2()
    {
        switch (PlayerState)
        {
            case State.Unarmed:
                Hand1.GetComponent<BoxCollider>().enabled = false;
                Hand2.GetComponent<BoxCollider>().enabled = false;
                break;
            case State.Knife_Or_Rod:
                Knife.GetComponent<BoxCollider>().enabled = false;
                break;
        }
      
    }
   
    /// <summary>
    /// Plays only while the sound setting is on; PlayOneShot lets clips overlap.
    /// </summary>
    public void Play_Sound(AudioClip S)
    {
        if (Constants.isSoundOn())
        {
            gameObject.GetComponent<AudioSource>().PlayOneShot(S);
        }
    }
    public void Play_WallSound()
    {
        if (Constants.isSoundOn())
        {
            // Random.Range with int arguments excludes the upper bound, so clip 8, 9 or 10 plays.
            gameObject.GetComponent<AudioSource>().PlayOneShot(PlayerSounds[Random.Range(8, 11)]);
        }
    }

    /// <summary>
    /// Sets health to 50, clears the dead flag, re-enables the capsule and fires the Return
    /// trigger.
    /// </summary>
    public void Return_Back_toLife()
    {
        HealthValue = 50;
        PlayerDead = false;
        gameObject.GetComponent<CapsuleCollider>().enabled = true;
        Player_Anim.SetTrigger("Return");
    }

    /// <summary>
    /// Does nothing while a stealth attack is already running. With an unalerted target it hides
    /// the buttons, records Grab_Target and turns off the agent so FixedUpdate can move the player
    /// directly. Once and the alert latch are re-armed in either case.
    /// </summary>
    public void Stealth_Attack()
    {
        
        if (Stealth_Chk ==  false)
        {
            if(Stealth_Aim != null && Stealth_Aim.GetComponent<Enemy_Behaviour>().Alert_Chk == false)
            {
                Cam_Btns = GameObject.FindGameObjectsWithTag("Buttons");
                for (int bn = 0; bn <= Cam_Btns.Length - 1; bn++)
                {
                    Cam_Btns[bn].SetActive(false);
                }
                Grab_Target = Stealth_Aim;
            Stealth_Chk = true;
            gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                Weapon_Disactive2();
            }
            
            Alert_StealthChk = false;
            Once = true;
            Unarmed();
        }
        
    }
    /// <summary>
    /// Undoes a stealth attack: the agent and capsule come back, the parent set by ReachEnemy is
    /// cleared, the player goes idle, and the cached buttons are shown again. The button array is
    /// looked up afresh when empty.
    /// </summary>
    public void StopStealth_Attack()
    {
        gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
        gameObject.transform.parent = null;
        gameObject.GetComponent<CapsuleCollider>().enabled = true;
        Player_Idle();
        Active_TR_Btn();
        Stealth_Chk = false;
        Canvas_Btn_chk = false;
        if (Cam_Btns.Length == 0)
        {
            Cam_Btns = GameObject.FindGameObjectsWithTag("Buttons");
        }
        if (Cam_Btns.Length > 0)
        {
            for (int bn = 0; bn <= Cam_Btns.Length - 1; bn++)
            {
                Cam_Btns[bn].SetActive(true);
            }
        }
        Unarmed();
    }

    /// <summary>
    /// Switches to walking and sets the game controller's Walk_Chk flag when the controller exists.
    /// </summary>
    public void PlayerWalk_Aiming()
    {
     
        Player_Walk();
        if(Game_Controller.Instance)
        Game_Controller.Instance.Walk_Chk = true;

    }
    /// <summary>
    /// Returns the player to idle, clears Walk_Chk, and halts the agent when one is present and
    /// enabled.
    /// </summary>
    public void PlayerIdle_Aiming()
    {
        Player_Idle();
        if (Game_Controller.Instance)
            Game_Controller.Instance.Walk_Chk = false;
        transform.Translate(Vector3.forward * 0 * Time.deltaTime);
        if (gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>() && gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled == true)
        gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
    }
}
