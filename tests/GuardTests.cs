/*
 * Exercises guard behaviour in the fourth level, which the constructor loads, through the two
 * spawned guards that the Idle and Walker properties pick from guards. Tests let time pass with
 * Host.Run or Host.Step and then read NavMeshAgent destinations, animator bools and triggers,
 * audio one-shots and health fields. Many tests call guard methods such as Enemy_Health, Attack or
 * Stealth_Assasinaiton directly, so each state change can be checked without waiting for the AI to
 * reach it. Scenes builds the extra objects needed for collisions and alert points.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>Guards (Enemy_Behaviour on EnemyCommonBehaviour) spawned by the example's level 4.</summary>
public class GuardTests : Play
{
    public GuardTests()
    {
        // xUnit creates a new instance for each test, so every test starts from a freshly loaded
        // level 4 with its two guards.
        Level(4);
    }

    /// <summary>
    /// Tests rely on index 0 being the unarmed idle guard and index 1 the pistol guard that walks,
    /// as LevelTests asserts for level 4.
    /// </summary>
    Enemy_Behaviour Idle { get { return guards[0]; } }
    Enemy_Behaviour Walker { get { return guards[1]; } }

    [Fact]
    public void GuardsStandOrWalkTheirPointsInTurn()
    {
        Assert.Equal("Punch", Idle.Enemy_Attack);
        Assert.Equal("PistolFire", Walker.Enemy_Attack);
        Assert.Equal(100f, Walker.EnemyHealth);
        Assert.Same(Player.gameObject, Idle.Player);
        Assert.Equal(EnemyCommonBehaviour.Enemy_Behavior.Idle, Idle.Enemy_CurrentState);
        var start = Idle.transform.position;
        var nav = Walker.GetComponent<NavMeshAgent>();
        // The walker heads to (6,0,16) at first, has switched to (-6,0,16) after 1.3 seconds, and
        // is back on (6,0,16) after 3.5 more, while the idle guard never leaves its start.
        Assert.Equal(new Vector3(6f, 0f, 16f), nav.destination);
        Host.Run(1.3f);
        Assert.Equal(new Vector3(-6f, 0f, 16f), nav.destination);
        Host.Run(3.5f);
        Assert.Equal(new Vector3(6f, 0f, 16f), nav.destination);
        Assert.Equal(start, Idle.transform.position);
    }

    [Fact]
    public void AnAlertChasesThePlayerAndStartsTheAttackLoop()
    {
        // SendMessage reaches the guard's Alert handler by name; the test expects a 4.5 stopping
        // distance toward the player, the guard7 clip, and the three marker objects hidden.
        Walker.SendMessage("Alert");
        Assert.Equal(4.5f, Walker.GetComponent<NavMeshAgent>().stoppingDistance);
        Assert.Equal(Player.transform.position, Walker.GetComponent<NavMeshAgent>().destination);
        Assert.Equal("guard7", Walker.GetComponent<AudioSource>().lastOneShot.name);
        Assert.False(Walker.Enemy_E.activeSelf || Walker.FC.activeSelf || Walker.policaManLocator.activeSelf);
        Assert.False(Walker.Enemy_Anim.GetBool("PistolFire"));
        // PistolFire is still false right after the alert and true after 1.05 seconds, so firing
        // starts after a delay rather than inside Alert.
        Host.Run(1.05f);
        Assert.True(Walker.Enemy_Anim.GetBool("PistolFire"));
        Host.Run(3f);
        // Three seconds later the guard has closed in and stopped within 0.1 of its 4.5 stopping
        // distance.
        Assert.InRange(Vector3.Distance(Walker.transform.position, Player.transform.position), 4.4f, 4.6f);
    }

    [Fact]
    public void AnAlertSpreadsToGuardsNearItAndThePlayer()
    {
        // The extra guard at z 19 is expected to stay outside the spread, while the walker moved
        // to (2,0,8) is expected inside it.
        var far = Object.Instantiate(gc.Enemy, new Vector3(0f, 0f, 19f), Quaternion.identity).GetComponent<Enemy_Behaviour>();
        Walker.transform.position = new Vector3(2f, 0f, 8f);
        Host.Step(2);
        Idle.Alert_Chk = true;
        Idle.AlertOtherEnemies();
        Assert.True(Walker.Alert_Chk && Idle.Alert_Chk);
        Assert.False(far.Alert_Chk);
    }

    [Fact]
    public void TheAttackLoopHoldsPausesAndEndsWithThePlayer()
    {
        // Rifle with Weapon_No 2 runs the loop with animator speed 7 while firing; firing is off
        // with speed 1 by 1.55 seconds, on again by 4.05, and off for good once PlayerDead is set.
        Walker.EnemyType = EnemyCommonBehaviour.State.Rifle;
        Walker.Weapon_No = 2;
        Walker.StartCoroutine(Walker.Attack());
        Assert.True(Walker.Enemy_Anim.GetBool("PistolFire"));
        Assert.Equal(7f, Walker.Enemy_Anim.speed);
        Host.Run(1.55f);
        Assert.False(Walker.Enemy_Anim.GetBool("PistolFire"));
        Assert.Equal(1f, Walker.Enemy_Anim.speed);
        Host.Run(2.5f);
        Assert.True(Walker.Enemy_Anim.GetBool("PistolFire"));
        Player.PlayerDead = true;
        Host.Run(4.1f);
        Assert.False(Walker.Enemy_Anim.GetBool("PistolFire"));
    }

    [Fact]
    public void ThePlayersHitsHurtUntilOneTakesTheHealthToZero()
    {
        // Hand, knife and EnemyBullet hits together take health from 100 to 70; a Bullet takes 25
        // more, to 45, and the bar fill is health over 100, so 0.45.
        Scenes.Hit(Idle.gameObject, Player.Hand1);
        Scenes.Hit(Idle.gameObject, Player.Knife);
        Scenes.Hit(Idle.gameObject, Scenes.Make("EnemyBullet", null, typeof(SphereCollider), typeof(Bullet_Move)));
        Assert.Equal(70f, Idle.EnemyHealth);
        Scenes.Hit(Idle.gameObject, Scenes.Make("Bullet", null, typeof(SphereCollider), typeof(Bullet_Move)));
        Assert.Equal(45f, Idle.EnemyHealth);
        Assert.Equal(0.45f, Idle.LifeBar.fillAmount);
        Assert.Contains("Hit", Idle.Enemy_Anim.triggers);
        // 40 more leaves 5 and the guard alive; another 10 crosses zero, fires RifleDeath and sets
        // the kill count text to 1.
        Idle.Enemy_Health(40, "Hand1");
        Assert.False(Idle.Death_Chk);
        Idle.Enemy_Health(10, "Hand1");
        Assert.True(Idle.Death_Chk);
        Assert.Contains("RifleDeath", Idle.Enemy_Anim.triggers);
        Assert.Equal("1", gc.GameUI_Texts[0].text);
    }

    [Fact]
    public void AHitOnAnAlertedGuardReAlertsItOnce()
    {
        // Triggers are cleared after Alert so only the two hits count; exactly one Alert trigger
        // means only the first hit on an alerted guard re-alerts it.
        Idle.Alert();
        Idle.Enemy_Anim.triggers.Clear();
        Idle.Enemy_Health(5, "Hand1");
        Idle.Enemy_Health(5, "Hand1");
        Assert.Single(Idle.Enemy_Anim.triggers, "Alert");
    }

    [Fact]
    public void ShootersTakeHitsWithoutTheBar()
    {
        // With isProShooter or isLaserShooter set, a 30 bullet hit takes health 100 to 70 but
        // leaves the bar at 1, plays a type-specific hit trigger and does not alert the guard.
        Idle.isProShooter = true;
        Walker.isLaserShooter = true;
        Idle.Enemy_Health(30, "Bullet");
        Walker.Enemy_Health(30, "Bullet");
        Assert.Equal(70f, Idle.EnemyHealth);
        Assert.Equal(1f, Idle.LifeBar.fillAmount);
        Assert.Contains("RifleHit", Idle.Enemy_Anim.triggers);
        Assert.Contains("LaserShooterHit", Walker.Enemy_Anim.triggers);
        Assert.False(Idle.Alert_Chk);
    }

    [Fact]
    public void DeathPathsShowBloodUnlessGrabbedAndReportTheKill()
    {
        // Enemy_Death hides the pistol, disables the agent and life bar, sets Death, plays blood
        // and counts one kill.
        Walker.Enemy_Death();
        Assert.False(Walker.Pistol.activeSelf || Walker.GetComponent<NavMeshAgent>().enabled || Walker.LifeBar.enabled);
        Assert.True(Walker.Enemy_Anim.GetBool("Death") && Walker.BloodEffect.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal("1", gc.GameUI_Texts[0].text);
        // For a PatrolOfficer in a stealth scenario, EnemyDeadEvent then Destroy_Assinated leave
        // Death unset and blood idle, add no kill, and the guard is gone after 2.6 seconds.
        Idle.name = "PatrolOfficer";
        Idle.stealthScenario = true;
        Idle.EnemyDeadEvent();
        Idle.Destroy_Assinated();
        Assert.False(Idle.Enemy_Anim.GetBool("Death") || Idle.BloodEffect.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal("1", gc.GameUI_Texts[0].text);
        Host.Run(2.6f);
        Assert.True(Idle == null);
    }

    [Fact]
    public void ShootingFiresAnEnemyBulletOfTheWeaponsType()
    {
        // A pistol guard's StartFlash spawns an EnemyBullet of PistolBullet type, shows and plays
        // the pistol muzzle and plays guard5; EndFlash hides the muzzle.
        Walker.StartFlash();
        var bullet = GameObject.Find("EnemyBullet");
        Assert.Equal(Bullet_Move.BulletType.PistolBullet, bullet.GetComponent<Bullet_Move>().BT);
        Assert.True(Walker.PistolMuzzle.activeSelf && Walker.PistolMuzzle.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal("guard5", Walker.GetComponent<AudioSource>().lastOneShot.name);
        Walker.EndFlash();
        Assert.False(Walker.PistolMuzzle.activeSelf);
        // A rifle with Weapon_No 1 fires an SMGBullet and lights Muzzles[1]; Last with the name
        // filter is how the test tells this bullet from the first one.
        Walker.EnemyType = EnemyCommonBehaviour.State.Rifle;
        Walker.Weapon_No = 1;
        Walker.StartFlash();
        var second = GameObject.FindGameObjectsWithTag("Untagged").Last(g => g.name == "EnemyBullet");
        Assert.Equal(Bullet_Move.BulletType.SMGBullet, second.GetComponent<Bullet_Move>().BT);
        Assert.True(Walker.Muzzles[1].activeSelf);
    }

    [Fact]
    public void ATakedownDisarmsTheGuardUntilItIsStopped()
    {
        // A takedown turns off the hand, weapon and body colliders and the agent; Stop_Assination
        // turns agent and collider back on, alerts the guard and fires StealthAlert.
        Idle.Stealth_Assasinaiton();
        Assert.False(Idle.Hand1.GetComponent<BoxCollider>().enabled || Idle.Knife_Bat.GetComponent<BoxCollider>().enabled || Idle.GetComponent<BoxCollider>().enabled);
        Assert.False(Idle.GetComponent<NavMeshAgent>().enabled);
        Idle.Bone_BreakSound();
        Assert.Equal("guard10", Idle.GetComponent<AudioSource>().lastOneShot.name);
        Idle.Play_EnemyWallSound();
        // Substring(5) skips the first five characters of the clip name, and the number left must
        // be 11 to 14.
        Assert.InRange(int.Parse(Idle.GetComponent<AudioSource>().lastOneShot.name.Substring(5)), 11, 14);
        Idle.Stop_Assination();
        Assert.True(Idle.GetComponent<NavMeshAgent>().enabled && Idle.GetComponent<BoxCollider>().enabled && Idle.Alert_Chk);
        Assert.Contains("StealthAlert", Idle.Enemy_Anim.triggers);
    }

    [Fact]
    public void ARockLuresTheFirstGuardWithinReachOnItsFirstImpact()
    {
        // The rock's first floor impact calls the idle guard to it; a second impact with the
        // walker on the rock calls nobody, and after 1.3 seconds the idle guard reaches x 4 and is
        // released, the rock vanishing 0.8 seconds later.
        var rock = Scenes.At("Rock", 4f, 8f, null, typeof(SphereCollider), typeof(RockScript));
        var floor = Scenes.Make("Floor", null, typeof(BoxCollider));
        Scenes.Hit(rock, floor);
        Assert.True(Idle.Called);
        Assert.Equal(rock.transform.position, Idle.GetComponent<NavMeshAgent>().destination);
        Walker.transform.position = rock.transform.position;
        Scenes.Hit(rock, floor);
        Assert.False(Walker.Called);
        Host.Run(1.3f);
        Assert.Equal(4f, Idle.transform.position.x, 0);
        Assert.False(Idle.Called);
        Host.Run(0.8f);
        Assert.True(rock == null);
    }

    [Fact]
    public void AlertPointsAreClaimedAndFreed()
    {
        // Only point 2 starts free; each round claims it, finds none left and frees it, and 30
        // rounds show claiming and freeing stay balanced.
        var points = Scenes.Make<PointManager>("Points");
        points.alertPoints = Enumerable.Range(0, 4).Select(i => new PointManager.AlertPoints { alertPoint = Scenes.Make("P" + i).transform, isOccupied = i != 2 }).ToArray();
        var free = points.alertPoints[2].alertPoint;
        for (int i = 0; i < 30; i++)
        {
            Assert.Same(free, points.AssignAlertPoint());
            Assert.Null(points.AssignAlertPoint());
            points.FreeAlertPoint(free);
        }
    }
}
