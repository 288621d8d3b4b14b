/*
 * Drives one enemy's combat loop, animation blending, damage and death. Alert, called directly,
 * from a hit or from Stop_Assination, sets the approach distance by weapon type and sends the
 * NavMeshAgent toward the player. One second later it starts the Attack/Stop_Attack coroutine
 * pair, which repeats until coroutines are stopped or the player is dead. FixedUpdate eases
 * EnemyLastState_Var toward EnemyCurrentState_Var and writes it to all four blend-tree parameters.
 * Enemy_Health subtracts damage and either plays hit reactions or triggers death; both death paths
 * shut down the collider, navigation, health bar and minimap item, then destroy the object after
 * four seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class EnemyCommonBehaviour : MonoBehaviour
{
	/// <summary>
	/// Weapon class: it selects the stopping distance in Alert, the weapon hidden in Destroy_This
	/// and how StartFlash spawns bullets.
	/// </summary>
	public enum State
	{
		Unarmed,
		Knife_Or_Rod,
		Pistol,
		Rifle,
	}

	public enum Enemy_Behavior
	{
		Attacking,
		Running,
		Idle_Walk,
		Alert,
		Idle,
		ProShooter,
		LaserShooters,
	}

	public State EnemyType;
	public Enemy_Behavior Enemy_CurrentState;
	[HideInInspector]
	public Animator Enemy_Anim;
	public bool Walk_Chk;
	public bool Distance_Chk;
	public bool Alert_Chk;
	public bool Death_Chk;
	public bool Died;

	public bool enemyGrabbedFromBehind;
	public bool stealthScenario;

	public GameObject EnemyStart_Pos;

	public GameObject Player;
	public GameObject Enemy_E;
	public GameObject Hand1;
	public GameObject Hand2;
	public GameObject Knife_Bat;
	public GameObject Pistol;
	public GameObject PistolMuzzle;
	public GameObject Bullet;
	public GameObject BloodEffect;
	public GameObject Canvas;
	public GameObject Stealth_Pos;
	public GameObject FC;
	public GameObject policaManLocator;
	GameObject B;

	/// <summary>
	/// Rifle and Muzzles are both indexed by Weapon_No, so each needs an entry for every rifle
	/// number in use (the switches handle 0 to 2).
	/// </summary>
	public GameObject[] Rifle;
	public GameObject[] Muzzles;
	public Image LifeBar;

	[HideInInspector]
	public string Enemy_Attack;

	[HideInInspector]
	public float Distance;

	[HideInInspector]
	public float Enemys_Distance;

	[HideInInspector]
	public float Attack_Time;

	[HideInInspector]
	public float EnemyHealth;

	[HideInInspector]
	internal NavMeshAgent EnemyNav;

	[HideInInspector]
	public float BlendValue;

	[HideInInspector]
	public float EnemyCurrentState_Var;

	[HideInInspector]
	public float EnemyLastState_Var;

	public bool First_Enemy;
	public bool Victim;
	/// <summary>
	/// Indices read here are 0-2 (hit), 5 (shot), 7 (first alert), 8-9 (death), 10 (bone break) and
	/// 11-14 (wall), so the array needs at least 15 clips.
	/// </summary>
	public AudioClip[] EnemySounds;

	public GameObject[] Enemy_Destinations;

	public int Weapon_No;
	public int WalkTime;
	public int Des_No;

	public bool isMainEnemy;
	public bool isProShooter;
	public bool isLaserShooter;
    Collider[] alertCols;

    float distanceCheck;
    /// <summary>
    /// alerted lets a hit re-run Alert only once for an enemy that is already alerted.
    /// </summary>
    bool Death, alerted;

    // Use this for initialization
    void Start()
	{
	}

	#region Movements

	void FixedUpdate()
	{
		// Easing runs only while the eased value is below 1 and the enemy is alive. With t = 7.5 ×
		// 0.02 = 0.15 per step, a climb from 0 toward 1 gives 0.15, then about 0.28.
		if (EnemyLastState_Var < 1 && !Death_Chk == true)
		{
			EnemyLastState_Var = Mathf.Lerp(EnemyLastState_Var, EnemyCurrentState_Var, 7.5f * Time.fixedDeltaTime);
			AllBlendTrees_ValueChanger(EnemyLastState_Var);
		}
	}

	/// <summary>
	/// Attack and Stop_Attack start each other, forming a loop: attack for Attack_Time seconds,
	/// then rest 2.5 s. Only StopAllCoroutines or a dead player at the start of Attack ends it.
	/// </summary>
	public IEnumerator Attack()
	{
		if (GameManager.Instance.playerCharacter.PlayerDead)
			yield break;
		Enemy_Anim.SetBool(Enemy_Attack, true);
		// Rifle attacks speed up the Animator by weapon: 0 gives 1.25, 1 gives 6, 2 gives 7. Any
		// other number leaves the speed unchanged until Stop_Attack resets it to 1.
		if (EnemyType == EnemyCommonBehaviour.State.Rifle)
		{
			switch (Weapon_No)
			{
				case 0:
					Enemy_Anim.speed = 1.25f;
					break;
				case 1:
					Enemy_Anim.speed = 6f;
					break;
				case 2:
					Enemy_Anim.speed = 7f;
					break;
			}
		}
		yield return new WaitForSeconds(Attack_Time);
		StartCoroutine(Stop_Attack());
	}

	public IEnumerator Stop_Attack()
	{
		Enemy_Anim.SetBool(Enemy_Attack, false);
		EnemyCurrentState_Var = 0;
		Enemy_Anim.speed = 1;
		yield return new WaitForSeconds(2.5f);
		StartCoroutine(Attack());
	}

	public void MoveToSound()
	{
	}
	#endregion

	public void AlertOtherEnemies()
	{
        // Neighbours are gathered within 12 units of this enemy but alerted only if they stand
        // within 10 units of the player. A neighbour 11 units from the player is skipped even
        // inside the sphere.
        alertCols = Physics.OverlapSphere(gameObject.transform.position, 12f);
        
        foreach (var col in alertCols)
        {
            if (col.GetComponent<Enemy_Behaviour>())
            {
                // An already alerted neighbour, this enemy too, is skipped and the sweep goes on.
                if (col.GetComponent<Enemy_Behaviour>().Alert_Chk)
                    continue;
                
                distanceCheck = (
                    (col.gameObject.transform.position - Player.transform.position).sqrMagnitude);  

                distanceCheck = Mathf.Sqrt(distanceCheck);
                print(col.gameObject.name);
                print(distanceCheck);
                
                if (distanceCheck <= 10)
                {
                    col.GetComponent<Enemy_Behaviour>().EnemyCurrentState_Var = 0;
                    col.GetComponent<Enemy_Behaviour>().Enemy_CurrentState = EnemyCommonBehaviour.Enemy_Behavior.Alert;
                    col.GetComponent<Enemy_Behaviour>().Alert();
                }
            }
        }
	}

    #region Combat
    public void Alert()
	{
        print("in Alert");
		Enemy_Anim.SetTrigger("Alert");
		Diactive_AllAnimationBools();
        policaManLocator.SetActive(false);

        // Stopping distance and Enemys_Distance grow with weapon reach, from 1.3 for unarmed to
        // 7.5 for rifles.
        switch (EnemyType)
		{
			case EnemyCommonBehaviour.State.Unarmed:
				EnemyNav.stoppingDistance = 1.3f;
				Enemys_Distance = 1.3f;
				break;
			case EnemyCommonBehaviour.State.Knife_Or_Rod:
				EnemyNav.stoppingDistance = 1.35f;
				Enemys_Distance = 1.45f;
				break;
			case EnemyCommonBehaviour.State.Pistol:
				EnemyNav.stoppingDistance = 4.5f;
				Enemys_Distance = 4.5f;
				break;
			case EnemyCommonBehaviour.State.Rifle:
				EnemyNav.stoppingDistance = 7.5f;
				Enemys_Distance = 7.5f;
				break;
		}

        // SetDestination needs an enabled agent; during a stealth kill or after death the agent is
        // off, so the call is skipped.
        if(EnemyNav.isActiveAndEnabled)
            EnemyNav.SetDestination(Player.transform.position);

		Enemy_CurrentState = Enemy_Behavior.Alert;
		// Sound 7 plays, and Enemy_E and FC are hidden, only on the first alert.
		if (!Alert_Chk)
		{
			Play_Sound(EnemySounds[7]);
			Alert_Chk = true;
			Enemy_E.SetActive(false);
			FC.SetActive(false);
		}
		gameObject.GetComponent<BoxCollider>().enabled = true;
		StartCoroutine(AttackNow());
	}
    public IEnumerator AttackNow()
    {
        yield return new WaitForSeconds(1);
        StartCoroutine(Attack());
    }

	public void Run_Behind_Player()
	{
		Enemy_Anim.speed = 1f;
		Diactive_AllAnimationBools();
		// A target of 1 makes FixedUpdate blend toward the running end of each blend tree.
		EnemyCurrentState_Var = 1;
	}

	public void Diactive_AllAnimationBools()
	{
		Enemy_Anim.SetBool(Enemy_Attack, false);
	}

	#endregion

	public void Enemy_Health(float D, string HitObj)
	{
		if (Death_Chk == true) return;

		// A hit that takes health to 0 or below kills.
		if (EnemyHealth - D <= 0)
		{
			// A killing blow does not lower EnemyHealth or refresh the bar. With health 30 and
			// damage 30, 30 - 30 = 0 counts as a kill.
			Death = true;
			Death_Chk = true;

			 if(GameManager.Instance)
				GameManager.Instance.EnemyKilled(gameObject);
            
            Enemy_Anim.SetTrigger("RifleDeath");
		}
		else
		{
			// Pro and laser shooters return early, so they never re-alert, never run Hit and never
			// update the health bar.
			if (isProShooter)
			{
				EnemyHealth -= D;
				Enemy_Anim.SetTrigger("RifleHit");
				print(EnemyHealth);
                return;
            }
			else if(isLaserShooter)
			{
				EnemyHealth -= D;
				Enemy_Anim.SetTrigger("LaserShooterHit");
				print(EnemyHealth);
				return;

			}
			else
			{
				if (Alert_Chk == true && alerted == false)
				{
					EnemyCurrentState_Var = 0;
					Enemy_CurrentState = EnemyCommonBehaviour.Enemy_Behavior.Alert;
					Alert();
                    alerted = true;
				}
				EnemyHealth -= D;
				Enemy_Anim.SetTrigger("Hit");
				Hit();
			}

			print("enemy health:  " + EnemyHealth );
			// The bar assumes 100 as full health: 65 shows as 0.65, and anything above 100 clamps
			// to 1.
			float val = EnemyHealth / 100;
			GetComponent<EnemyLocator>().updateBarValue(Mathf.Clamp(val, 0, 1));
		}
	}
	public void EnemyDeadEvent()
	{
		if (transform.parent != null)
			transform.parent = null;
		Death_Chk = true;
		this.gameObject.GetComponent<BoxCollider>().enabled = false;
		// Stop_Attack runs synchronously up to its first yield, so the attack bool, blend target
		// and speed are reset before StopAllCoroutines cancels the rest.
		StartCoroutine(Stop_Attack());
		
		if (!enemyGrabbedFromBehind && !stealthScenario)
		{
            Enemy_Anim.SetBool("Death", true);
            // The integer Random.Range excludes its upper bound, so this picks clip 8 or 9.
            Play_Sound(EnemySounds[Random.Range(8, 10)]);
			BloodEffect.GetComponent<ParticleSystem>().Play();
        }

        GetComponent<EnemyLocator>().DestroyHealthBar();
		StopAllCoroutines();
		LifeBar.enabled = false;
		EnemyNav.enabled = false;
		if (GetComponent<bl_MiniMapItem>())
		{
			GetComponent<bl_MiniMapItem>().DestroyItem(true);
		}
        Destroy(gameObject, 4.0f);
    }

	public void Enemy_Death()
	{
		Death = true;
		this.gameObject.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(Stop_Attack());
        Enemy_Anim.SetBool("Death", true);
        
		GetComponent<EnemyLocator>().DestroyHealthBar();
		StopAllCoroutines();
		
		LifeBar.enabled = false;
		EnemyNav.enabled = false;
		Play_Sound(EnemySounds[Random.Range(8, 10)]);
		Destroy_This();
		BloodEffect.GetComponent<ParticleSystem>().Play();
		if (GetComponent<bl_MiniMapItem>())
		{
			GetComponent<bl_MiniMapItem>().DestroyItem(true);
		}
        Destroy(gameObject, 4.0f);
    }

	/// <summary>
	/// Unarmed enemies have no weapon to hide. A rifle uses Weapon_No to pick which model is
	/// disabled.
	/// </summary>
	void Destroy_This()
	{
		switch (EnemyType)
		{
			case EnemyCommonBehaviour.State.Knife_Or_Rod:
				Knife_Bat.SetActive(false);
				break;
			case EnemyCommonBehaviour.State.Pistol:
				Pistol.SetActive(false);
				break;
			case EnemyCommonBehaviour.State.Rifle:
				Rifle[Weapon_No].SetActive(false);
				break;
		}

        // An object named "PatrolOfficer" is not reported to GameManager; instead it is destroyed
        // after 2.5 s, sooner than the 4 s set by the callers.
        if (gameObject.name != "PatrolOfficer")
        { 
            if (GameManager.Instance)
            {
                GameManager.Instance.EnemyKilled(gameObject);
            }
        }
        else
            Destroy(gameObject, 2.5f);
        
		// Killing an enemy flagged isMainEnemy reports the level's main task as done.
		if (Singleton<GameController>.Instance && isMainEnemy)
		{
			Singleton<GameController>.Instance.levelHandler.MaintaskAchieved();
		}
	}
	void AllBlendTrees_ValueChanger(float Val)
	{
		Enemy_Anim.SetFloat("Unarmed", Val);
		Enemy_Anim.SetFloat("Knife", Val);
		Enemy_Anim.SetFloat("Pistol", Val);
		Enemy_Anim.SetFloat("Rifle", Val);
	}

	public void StartFlash()
	{
		switch (EnemyType)
		{
			case EnemyCommonBehaviour.State.Pistol:
				PistolMuzzle.SetActive(true);
				PistolMuzzle.GetComponent<ParticleSystem>().Play();
				// Bullets spawn at the muzzle but take the enemy's own rotation, and each is named
				// "EnemyBullet".
				B = Instantiate(Bullet, PistolMuzzle.transform.position, gameObject.transform.rotation);
				B.GetComponent<Bullet_Move>().BT = Bullet_Move.BulletType.PistolBullet;
				B.gameObject.name = "EnemyBullet";
				break;

			case EnemyCommonBehaviour.State.Rifle:
				Muzzles[Weapon_No].SetActive(true);
				Muzzles[Weapon_No].GetComponent<ParticleSystem>().Play();
				B = Instantiate(Bullet, Muzzles[Weapon_No].transform.position, gameObject.transform.rotation);
				B.gameObject.name = "EnemyBullet";
				switch (Weapon_No)
				{
					case 0:
						B.GetComponent<Bullet_Move>().BT = Bullet_Move.BulletType.RifleBullet;
						break;
					case 1:
						B.GetComponent<Bullet_Move>().BT = Bullet_Move.BulletType.SMGBullet;
						break;
					case 2:
						B.GetComponent<Bullet_Move>().BT = Bullet_Move.BulletType.MachineGunBullet;
						break;
				}
				break;
		}
		Play_Sound(EnemySounds[5]);
	}
	public void EndFlash()
	{
		switch (EnemyType)
		{
			case EnemyCommonBehaviour.State.Pistol:
				PistolMuzzle.GetComponent<ParticleSystem>().Stop();
				PistolMuzzle.SetActive(false);
				break;
			case EnemyCommonBehaviour.State.Rifle:
				Muzzles[Weapon_No].GetComponent<ParticleSystem>().Stop();
				Muzzles[Weapon_No].SetActive(false);
				break;
		}
	}

	public void Hit()
	{
		Play_Sound(EnemySounds[Random.Range(0, 3)]);
		BloodEffect.GetComponent<ParticleSystem>().Play();
		// Stopping all coroutines before restarting Attack clears any running attack or rest
		// cycle, so a hit always begins a fresh attack phase.
		StopAllCoroutines();
		StartCoroutine(Attack());
	}

	public void Play_Sound(AudioClip S)
	{
		if (Constants.isSoundOn())
		{
			gameObject.GetComponent<AudioSource>().PlayOneShot(S);
		}
	}
	public void Play_EnemyWallSound()
	{
		if (Constants.isSoundOn())
		{
			gameObject.GetComponent<AudioSource>().PlayOneShot(EnemySounds[UnityEngine.Random.Range(11, 15)]);
		}
	}
	public void Stealth_Assasinaiton()
	{
		// Hand, body and weapon colliders and the agent are switched off so the stealth animation
		// cannot be interrupted by hits or movement.
		StopAllCoroutines();
		Hand1.GetComponent<BoxCollider>().enabled = false;
		Enemy_Anim.SetTrigger("StealthAttack");
		EnemyNav.enabled = false;
		gameObject.GetComponent<BoxCollider>().enabled = false;
		Knife_Bat.GetComponent<BoxCollider>().enabled = false;
	}
	public void Stop_Assination()
	{
		Enemy_Anim.SetTrigger("StealthAlert");
		// The agent and body collider come back before Alert, so Alert's SetDestination call can
		// run.
		EnemyNav.enabled = true;
		gameObject.GetComponent<BoxCollider>().enabled = true;
		Alert();
		StartCoroutine(Attack());
	}
	public void Bone_BreakSound()
	{
		Play_Sound(EnemySounds[10]);
	}
	public void Destroy_Assinated()
	{
		Destroy_This();
	}
}
