/*
 * Drives Player_BehaviourController in the gameplay scene that Play.Level builds at level 4. It
 * checks weapons, stance buttons, attacks, movement blends, cover, stealth takedowns, damage and
 * pickups. Start saves the Weapon pref before the level loads, because the player reads it on its
 * first frames to unlock weapons. Tests call button methods directly, and use SendMessage for
 * methods an animation would call, then read Animator parameters and triggers, NavMeshAgent state
 * and tagged objects. Dogs, lasers and pickups are made by hand where a test needs them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>The player (Player_BehaviourController) in the example's gameplay scene.</summary>
public class PlayerTests : Play
{
    Animator anim;

    /// <summary>
    /// Weapon sets which weapons start unlocked: 2 gives knife and pistol, and 3 adds the rifle.
    /// </summary>
    void Start(int weapon = 0)
    {
        PlayerPrefs.SetInt("Weapon", weapon);
        Level(4);
        anim = Player.Player_Anim;
    }

    /// <summary>
    /// Clones one of the level's drop prefabs so the player can touch it.
    /// </summary>
    GameObject Drop(int index) { return Object.Instantiate(gc.Drop_Objs[index]); }

    [Fact]
    public void StartUnlocksTheSavedWeaponsThenEntersStealth()
    {
        // The player starts at health 100 with its agent off. About 0.5 s later the agent is on,
        // stealth mode is set and the blend is 1.
        Start(2);
        Assert.True(Player.KnifeORROD_Check && Player.Pistol_Check);
        Assert.False(Player.Rifle_Check);
        Assert.Equal(100f, Player.HealthValue);
        Assert.False(Player.GetComponent<NavMeshAgent>().enabled);
        Host.Run(0.5f);
        Assert.True(Player.GetComponent<NavMeshAgent>().enabled && Player.StealthMode_check);
        Assert.Equal(1f, anim.GetFloat("Blend"));
    }

    [Fact]
    public void WeaponChangeCyclesThroughTheUnlockedWeapons()
    {
        Start(3);
        var wield = Player.PlayerCam.transform.parent.GetComponent<MouseLooking_TC>();
        var blends = new float[4];
        // Each press moves to the next unlocked weapon: knife (blend 0.25), pistol (0.5, aim shown
        // and wielded), rifle (0.75), then back to unarmed (0).
        for (int i = 0; i < 4; i++)
        {
            Player.WeaponChange_Btn();
            blends[i] = anim.GetFloat("Blend");
            if (i == 0) Assert.True(Player.Knife.activeSelf && Player.bar.activeSelf);
            if (i == 1) Assert.True(Player.Pistol.activeSelf && Player.PG_Aim.activeSelf && wield.Weapon_Weilded);
            if (i == 2) Assert.True(Player.Weapons[0].activeSelf && !Player.Pistol.activeSelf);
        }
        Assert.Equal(new[] { 0.25f, 0.5f, 0.75f, 0f }, blends);
        Assert.Equal(Player_BehaviourController.State.Unarmed, Player.PlayerState);
        Assert.False(wield.Weapon_Weilded || Player.Weapons[0].activeSelf);
    }

    [Fact]
    public void WithoutTheNextWeaponTheCycleReturnsToUnarmedUntilOneIsPicked()
    {
        // With only the knife, the second press skips the missing pistol and goes to unarmed. Once
        // a pistol is picked, two presses reach it.
        Start(1);
        Player.WeaponChange_Btn();
        Player.WeaponChange_Btn();
        Assert.Equal(Player_BehaviourController.State.Unarmed, Player.PlayerState);
        Player.Weapon_Picked("Pistol");
        Player.WeaponChange_Btn();
        Player.WeaponChange_Btn();
        Assert.Equal(Player_BehaviourController.State.Pistol, Player.PlayerState);
    }

    [Fact]
    public void ButtonsCrouchProneReloadAndReleaseWithAShortLock()
    {
        Start(2);
        // Crouch toggles the stance target between 0.25 and 0.5. With the knife out, prone sets
        // blend 1 and standing sets 0.25, and Reload with the pistol fires R_Pistol.
        Player.PlayerBehaviour_OnBtn("Crouch");
        Assert.Equal(0.25f, Player.PlayerCurrentState_Var);
        Player.PlayerBehaviour_OnBtn("Crouch");
        Assert.Equal(0.5f, Player.PlayerCurrentState_Var);
        Player.WeaponChange_Btn();
        Player.PlayerBehaviour_OnBtn("Prone_Down");
        Assert.Equal(1f, anim.GetFloat("Blend"));
        Player.PlayerBehaviour_OnBtn("Prone_Up");
        Assert.Equal(0.25f, anim.GetFloat("Blend"));
        Player.WeaponChange_Btn();
        Player.PlayerBehaviour_OnBtn("Reload");
        Assert.Contains("R_Pistol", anim.triggers);

        // Releasing attack clears PistolShoot and blocks buttons. A press in that window sets no
        // trigger, and two frames later presses work again.
        Player.PlayerBehaviour_OnBtn("Attack");
        Assert.True(anim.GetBool("PistolShoot"));
        Player.PlayerBehaviour_OnBtnReleased();
        Assert.False(anim.GetBool("PistolShoot") || Player.Allow_BtnPress);
        anim.triggers.Clear();
        Player.PlayerBehaviour_OnBtn("Attack");
        Assert.Empty(anim.triggers);
        Host.Step(2);
        Assert.True(Player.Allow_BtnPress);
    }

    [Fact]
    public void AttackTurnsToTheNearestTargetAndAlertsWithinTheWeaponsReach()
    {
        Start();
        // The dog is at x 3, z 2 and the player at z 2.6. The first attack punches and alerts
        // guard 0 and the dog, but not guard 1. The second punches the dog and turns the player to
        // face it, and 30 steps later the dog has moved.
        var dog = Scenes.At("Dog", 3f, 2f, null, typeof(BoxCollider), typeof(Animator), typeof(NavMeshAgent), typeof(DogBehaviour));
        dog.tag = "Dog";
        Player.transform.position = new Vector3(0f, 0f, 2.6f);
        Player.PlayerBehaviour_OnBtn("Attack");
        Assert.True(anim.GetBool("Punch") && Player.Hand1.GetComponent<BoxCollider>().enabled);
        Assert.True(guards[0].Alert_Chk && dog.GetComponent<DogBehaviour>().Alert_Chk);
        Assert.False(guards[1].Alert_Chk);
        Player.PlayerBehaviour_OnBtn("Attack");
        Assert.True(anim.GetBool("PunchDog"));
        Assert.Equal((dog.transform.position - Player.transform.position).normalized.ToString(), Player.transform.forward.ToString());
        Host.Step(30);
        Assert.NotEqual(dog.transform.position, new Vector3(3f, 0f, 2f));
    }

    [Fact]
    public void TheRifleFiresAtItsWeaponsSpeedAndAlertsWithinNine()
    {
        Start(3);
        // Three presses from the knife reach the rifle. WeaponNo 1 gives an animator speed of 6,
        // and firing from z 8 alerts every guard.
        Player.WeaponChange_Btn(); Player.WeaponChange_Btn(); Player.WeaponChange_Btn();
        Player.WeaponNo = 1;
        Player.transform.position = new Vector3(0f, 0f, 8f);
        Player.PlayerBehaviour_OnBtn("Attack");
        Assert.Equal(6f, anim.speed);
        Assert.True(anim.GetBool("RifleShoot"));
        Assert.True(guards.All(g => g.Alert_Chk));
    }

    [Fact]
    public void ThrowingARockAndCallingLureTheGuards()
    {
        Start();
        // The player settles for 0.5 s before throwing. Throw_Rock, the animation event, spawns a
        // rock pushed 500 forward and counts it.
        Host.Run(0.5f);
        Player.PlayerBehaviour_OnBtn("Throw");
        Assert.Contains("Throw", anim.triggers);
        Player.SendMessage("Throw_Rock");
        var rock = GameObject.Find("Rock(Clone)");
        Assert.Equal(new Vector3(0f, 0f, 500f), rock.GetComponent<Rigidbody>().relativeForce);
        Assert.Equal(1, Player.RockThrown);
        Player.PlayerBehaviour_OnBtnReleased();
        Host.Step(2);
        // Calling sends guard 0 to the player's current position.
        Player.PlayerBehaviour_OnBtn("Call");
        Assert.True(guards[0].Called);
        Assert.Equal(Player.transform.position, guards[0].GetComponent<NavMeshAgent>().destination);
    }

    [Fact]
    public void MovingSetsTheBlendTargetThatFixedUpdateEasesTo()
    {
        Start();
        // Walk and run set blend targets 0.75 and 1. Each fixed step moves PlayerLastState_Var 15%
        // of the remaining gap toward the target.
        Player.Player_Walk();
        Assert.Equal(0.75f, Player.PlayerCurrentState_Var);
        Player.Player_Run();
        Assert.Equal(1f, Player.PlayerCurrentState_Var);
        float before = Player.PlayerLastState_Var;
        Host.Step();
        Assert.Equal(before + (1f - before) * 0.15f, Player.PlayerLastState_Var, 4);
        Player.Player_Idle();
        Assert.Equal(0.5f, Player.PlayerCurrentState_Var);
        Player.Player_Crawl();
        Assert.True(anim.GetBool("Crawl"));
        // Walking while aiming covers about 1 unit of z in a second. Idle aiming stops the agent
        // there, so the position holds.
        Player.PlayerWalk_Aiming();
        Host.Run(1f);
        Assert.Equal(1f, Player.transform.position.z, 1);
        Player.PlayerIdle_Aiming();
        Assert.False(gc.Walk_Chk);
        Host.Run(0.5f);
        Assert.Equal(1f, Player.transform.position.z, 1);
        Assert.True(Player.GetComponent<NavMeshAgent>().isStopped);
    }

    [Fact]
    public void CoverHidesTheButtonsAndSneaksAlongTheWall()
    {
        Start();
        var cam = Player.PlayerCam.transform.parent.GetComponent<Camera_Follow>();
        // Taking cover hides every Buttons-tagged control and closes in the camera, and turning
        // right sneaks to about x -0.5 in a second. Leaving cover brings back only the attack and
        // crouch buttons.
        Player.Find_Cover();
        Assert.Empty(GameObject.FindGameObjectsWithTag("Buttons"));
        Assert.True(Player.In_Cover && cam.Close);
        Player.InCover_TurnRight();
        Assert.Contains("TC_TurnLR", anim.triggers);
        Host.Run(1f);
        Assert.Equal(-0.5f, Player.transform.position.x, 1);
        Player.InCover_TurnLeft();
        Assert.Contains("TC_TurnRL", anim.triggers);
        Player.InCover_Idle();
        Assert.False(anim.GetBool("SneakLeft") || anim.GetBool("SneakRight"));
        Player.MoveOut_Cover();
        Assert.Equal(new[] { "AttackBtn", "CrouchBtn" }, GameObject.FindGameObjectsWithTag("Buttons").Select(b => b.name));
        Assert.False(Player.In_Cover || cam.Close);
    }

    [Fact]
    public void TheWallGrabTakesTheGuardFromItsSide()
    {
        Start();
        Player.Find_Cover();
        // The player stands 0.5 on the guard's +x side. The grab turns the guard left, and the
        // next frame plays the left grab on both.
        Player.transform.position = guards[0].transform.position + new Vector3(0.5f, 0f, 0f);
        Player.PlayerBehaviour_OnBtn("Wall");
        Assert.False(guards[0].GetComponent<NavMeshAgent>().enabled);
        Assert.Contains("TurnLeft", guards[0].Enemy_Anim.triggers);
        Host.Step();
        Assert.Contains("GrabLeft", anim.triggers);
        Assert.Contains("GrabbedLeft", guards[0].Enemy_Anim.triggers);
        Assert.True(guards[0].enemyGrabbedFromBehind);
        Assert.False(Player.Wall_AttackChk);
        // While grabbed, the guard's death event does not set Death. The guard object is gone
        // about 4 seconds later.
        guards[0].SendMessage("EnemyDeadEvent");
        Assert.False(guards[0].Enemy_Anim.GetBool("Death"));
        Host.Run(4.1f);
        Assert.True(guards[0] == null);
    }

    [Fact]
    public void NightVisionTogglesTheOverlayAndTheLasers()
    {
        Start();
        var laserSwitch = Scenes.Make("LaserSwitch");
        laserSwitch.tag = "LaserSwitch";
        var turret = Scenes.Make("Turret", laserSwitch.transform, typeof(MeshRenderer), typeof(CapsuleCollider));
        var laser = Scenes.Make("Laser", null, typeof(LineRenderer));
        laser.tag = "Laser";
        var overlay = Player.PlayerCam.GetComponent<UnityStandardAssets.ImageEffects.ScreenOverlay>();
        // The first press turns on the overlay, the turret renderers and the laser lines. The
        // second turns them off and also disables the turret colliders.
        Player.NightVisionActive_Btn();
        Assert.True(overlay.enabled && turret.GetComponent<MeshRenderer>().enabled && laser.GetComponent<LineRenderer>().enabled);
        Player.NightVisionActive_Btn();
        Assert.False(overlay.enabled || turret.GetComponent<CapsuleCollider>().enabled || laser.GetComponent<LineRenderer>().enabled);
    }

    [Fact]
    public void ShootingFiresABulletAtTheAim()
    {
        Start(3);
        // Weapon_Active and Weapon_Disactive2 switch the second hand's collider on and off. With
        // the pistol out, StartFlash spawns a pistol bullet facing PG_Aim, shows the muzzle and
        // plays player4.
        Player.SendMessage("Weapon_Active");
        Assert.True(Player.Hand2.GetComponent<BoxCollider>().enabled);
        Player.SendMessage("Weapon_Disactive2");
        Assert.False(Player.Hand2.GetComponent<BoxCollider>().enabled);
        Player.WeaponChange_Btn(); Player.WeaponChange_Btn();
        Player.SendMessage("StartFlash");
        var bullet = GameObject.Find("Bullet(Clone)");
        Assert.Equal(Bullet_Move.BulletType.PistolBullet, bullet.GetComponent<Bullet_Move>().BT);
        Assert.Equal((Player.PG_Aim.transform.position - bullet.transform.position).normalized.ToString(), bullet.transform.forward.ToString());
        Assert.True(Player.Pistol_Muzzle.activeSelf && Player.Pistol_Muzzle.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal("player4", Player.GetComponent<AudioSource>().lastOneShot.name);
        Player.SendMessage("EndFlash");
        Assert.False(Player.Pistol_Muzzle.activeSelf);
        // The bullet moves about 60 along z in a second and is destroyed within about 2 seconds.
        Host.Run(1f);
        Assert.InRange(bullet.transform.position.z, 59f, 60f);
        Host.Run(1.1f);
        Assert.True(bullet == null);
    }

    [Fact]
    public void AStealthTakedownApproachesKillsAndRecovers()
    {
        Start();
        Host.Run(0.5f);
        var guard = guards[0];
        // An alerted guard refuses the takedown and the three buttons stay. Once unalerted and 2.5
        // units behind, the player starts the approach with its agent and the buttons off.
        guard.Alert_Chk = true;
        Player.Stealth_Attack();
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Buttons").Length);
        guard.Alert_Chk = false;
        Player.transform.position = guard.transform.position + new Vector3(0f, 0f, -2.5f);
        Player.Stealth_Attack();
        Assert.True(Player.Stealth_Chk);
        Assert.False(Player.GetComponent<NavMeshAgent>().enabled);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Buttons"));
        // After 0.8 s the guard is the victim: the colliders and agents on both sides go off and
        // the kill animations start.
        Host.Run(0.8f);
        Assert.True(guard.Victim && !guard.FC.activeSelf);
        Assert.False(Player.GetComponent<CapsuleCollider>().enabled);
        Assert.Contains("StealthKill", anim.triggers);
        Assert.Contains("StealthAttack", guard.Enemy_Anim.triggers);
        Assert.False(guard.GetComponent<NavMeshAgent>().enabled || guard.GetComponent<BoxCollider>().enabled);
        // ReachEnemy parents the player under the guard's stealth position, and Destroy_Assinated
        // raises the kill count to 1. StopStealth_Attack restores the parent, collider, agent and
        // buttons.
        Player.ReachEnemy();
        Assert.Same(guard.Stealth_Pos.transform.parent, Player.transform.parent);
        guard.SendMessage("Destroy_Assinated");
        Assert.Equal("1", gc.GameUI_Texts[0].text);
        Player.StopStealth_Attack();
        Assert.Null(Player.transform.parent);
        Assert.True(Player.GetComponent<CapsuleCollider>().enabled && Player.GetComponent<NavMeshAgent>().enabled);
        Assert.False(Player.Stealth_Chk);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Buttons").Length);
    }

    [Fact]
    public void HitsHurtOnceEachAndTheNextHitAtZeroKills()
    {
        Start();
        // Worked damage: the guard's hand takes health from 100 to 95. The knife or bat, a dog
        // bite and an enemy bullet bring it to 79.5, shown as a 0.795 fill and 79.5%. The hand and
        // bullet colliders go off after they hit.
        Scenes.Hit(Player.gameObject, guards[0].Hand1);
        Assert.Equal(95f, Player.HealthValue);
        Assert.False(guards[0].Hand1.GetComponent<BoxCollider>().enabled);
        Scenes.Hit(Player.gameObject, guards[0].Knife_Bat);
        var dog = Scenes.Make("Dog");
        dog.tag = "Dog";
        Scenes.Hit(Player.gameObject, Scenes.Make("bone1", dog.transform, typeof(BoxCollider)));
        Assert.True(Player.DogBite_BloodEffect.GetComponent<ParticleSystem>().isPlaying);
        var bullet = Scenes.Make("EnemyBullet", null, typeof(SphereCollider));
        Scenes.Hit(Player.gameObject, bullet);
        Assert.False(bullet.GetComponent<SphereCollider>().enabled);
        Assert.Equal(79.5f, Player.HealthValue);
        Assert.Equal(0.795f, Player.LifeBar.fillAmount, 4);
        Assert.Equal("79.5%", gc.GameUI_Texts[2].text);

        // At 3 health, a 5-point hit does not kill; the next one does. Revival restores 50 health.
        Player.HealthValue = 3f;
        Player.Damage(5f);
        Assert.False(Player.PlayerDead);
        Player.Damage(5f);
        Assert.True(Player.PlayerDead && Player.DeadBeat.enabled);
        Assert.False(Player.HeartBeat.enabled || Player.GetComponent<CapsuleCollider>().enabled);
        Assert.Contains("Death", anim.triggers);
        Assert.Equal("player0", Player.GetComponent<AudioSource>().lastOneShot.name);
        Assert.Equal("BRUTAL GUARDS ATTACKS MADE YOU PASS OUT.", gc.GO_Msg.text);
        Player.Return_Back_toLife();
        Assert.Equal(50f, Player.HealthValue);
        Assert.False(Player.PlayerDead);
    }

    [Fact]
    public void DamageEndsAGrab()
    {
        Start();
        Host.Run(0.5f);
        Player.transform.position = guards[0].transform.position + new Vector3(0f, 0f, -2.5f);
        Player.Stealth_Attack();
        // Taking damage during a takedown approach drops the grab target and ends stealth.
        Player.Damage(1f);
        Assert.Null(Player.Grab_Target);
        Assert.False(Player.Stealth_Chk);
    }

    [Fact]
    public void PickupsRaiseTheWeaponLevelCashAndHealth()
    {
        Start();
        Player.HealthValue = 40f;
        // Drops 0, 1 and 2 raise Weapon to 3 and unlock every weapon, and drop 4 gives 100 cash
        // and the cash message. Touching drop 0 again does not lower Weapon.
        foreach (var i in new[] { 0, 1, 2, 4 }) Scenes.Hit(Player.gameObject, Drop(i));
        Assert.Equal(3, PlayerPrefs.GetInt("Weapon"));
        Assert.True(Player.KnifeORROD_Check && Player.Pistol_Check && Player.Rifle_Check);
        Assert.Equal(100, PlayerPrefs.GetInt("Cash"));
        Assert.True(gc.Cash_Msg.activeSelf);
        Scenes.Hit(Player.gameObject, Drop(0));
        Assert.Equal(3, PlayerPrefs.GetInt("Weapon"));
        // A DO-tagged health box restores full health and is removed on the next frame.
        var health = Scenes.Make("HealthBox", null, typeof(BoxCollider));
        health.tag = "DO";
        health.name = "HealthBox(Clone)";
        Scenes.Hit(Player.gameObject, health);
        Assert.Equal(100f, Player.HealthValue);
        Host.Step();
        Assert.Empty(GameObject.FindGameObjectsWithTag("DO"));

        // A HealthBox-tagged pickup fills the bar, hides its parent stand and plays the health
        // sound.
        var box = Scenes.Make("HealthStand");
        var pickup = Scenes.Make("Pickup", box.transform, typeof(BoxCollider));
        pickup.tag = "HealthBox";
        Player.HealthValue = 10f;
        Player.LifeBar.fillAmount = 0.1f;
        Scenes.Hit(Player.gameObject, pickup);
        Assert.Equal(1f, Player.LifeBar.fillAmount);
        Assert.False(box.activeSelf);
        Assert.Equal("health", SoundController.instance.GetComponent<AudioSource>().lastOneShot.name);

        // With level 4's complete flag set (Levels[3]), touching drop 3 shows the completion
        // animation.
        gc.Levels[3].GameComplete_Chk = true;
        Scenes.Hit(Player.gameObject, Drop(3));
        Assert.True(gc.GC_Anim.activeSelf);
    }
}
