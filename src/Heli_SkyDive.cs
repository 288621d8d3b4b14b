/*
 * Lowers a character out of a helicopter, either down a rope or under a parachute, and hands it
 * back to its NavMeshAgent once it lands. Start switches the agent off and sets the animator for
 * the chosen dive type. After that, each FixedUpdate probes for ground with a short ray and then
 * moves the body down at fallingSpeed. When the ray hits a "Ground"-tagged collider,
 * SkyDiverOnGround sets isGroundChecking, which stops further movement, raises the landing flag,
 * shows the canvas and schedules the flag to be cleared a second later.
 */
using UnityEngine;
using UnityEngine.AI;

public class Heli_SkyDive : MonoBehaviour
{
	/// <summary>
	/// Chooses which visual Start activates (the rope line or the parachute object) and which
	/// per-step method FixedUpdate calls to move the body.
	/// </summary>
	enum DiveType
	{
		Rope,
		Parachute
	}

	[SerializeField]
	private DiveType type;

	private NavMeshAgent agent;

	private Animator anim;

	private Ray ray;

	private RaycastHit hit;

	[SerializeField]
	private LineRenderer ropeLine;

	[SerializeField]
	private Transform ropeHandPoint, ropeJumpPoint;

	[SerializeField]
	private float fallingSpeed;
	/// <summary>
	/// True means the landing has already been handled. Once it is set, FixedUpdate neither probes
	/// nor moves again.
	/// </summary>
	private bool isGroundChecking;

	[SerializeField]
	private Transform rayStartPoint;

	[SerializeField]
	private Animator parachuteAnim;
	[SerializeField]
	private GameObject CanvasObject;

	

	void Start()
	{
		agent = GetComponent<NavMeshAgent>();
		anim = GetComponent<Animator>();

		StartDive();
	}

	private void FixedUpdate()
	{
		if (!isGroundChecking)
		{
			// The probe runs before the move, so on the step that detects ground the body still
			// moves down one more step.
			RaycastGroundCheck();
			if (type.Equals(DiveType.Rope))
			{
				DivingDownRope();
			}
			else if (type.Equals(DiveType.Parachute))
			{
				DivingDownParachute();
			}
		}
	}

	void StartDive()
	{
		// The agent is off during the drop so Translate can move the body straight down without
		// the agent pulling it back onto the NavMesh. A character without an agent just drops.
		if (agent)
			agent.enabled = false;
		anim.SetTrigger("IsRopingDown");
		if (type.Equals(DiveType.Rope))
		{
			// The animator receives the same trigger for both dive types; DiveState_ID is set to 1
			// for the rope and 0 for the parachute.
			anim.SetFloat("DiveState_ID", 1f);
			ropeLine.gameObject.SetActive(true);
		}
		else
		{
			anim.SetFloat("DiveState_ID", 0f);
			parachuteAnim.gameObject.SetActive(true);
		}
	}

	void DivingDownRope()
	{
		
		// Translate works in local space by default, so this follows the character's own down
		// axis. In FixedUpdate, Time.deltaTime is the fixed step, so a speed of 5 with a 0.02 step
		// moves 0.1 units.
		transform.Translate(Vector3.down * Time.deltaTime * fallingSpeed);
		// Both rope ends are refreshed every step, so the line stretches between the jump point
		// and the descending hand.
		ropeLine.SetPosition(1, ropeHandPoint.position);
		ropeLine.SetPosition(0, ropeJumpPoint.position);
	}
	void DivingDownParachute()
	{
		transform.Translate(Vector3.down * Time.deltaTime * fallingSpeed);
	}

	public void RaycastGroundCheck()
	{
		// The ray points along rayStartPoint's forward axis rather than world down, so that point
		// must face the ground. It only reaches 0.5 units.
		ray = new Ray(rayStartPoint.position, rayStartPoint.transform.forward);
		if (Physics.Raycast(ray, out hit, 0.5f))
		{
			// Hits on any other tag are ignored, and the fall continues.
			if (hit.collider.tag.Equals("Ground"))
			{
				SkyDiverOnGround();
				print("Ground");
			}	
		}
	}

	void SkyDiverOnGround()
	{
		isGroundChecking = true;
		anim.SetBool("IsLand", true);
		// The script disables itself only when an agent exists. Without an agent it stays enabled,
		// but isGroundChecking keeps FixedUpdate idle.
		if (agent)
		{
			agent.enabled = true;
			this.enabled = false;
		}

		if (type.Equals(DiveType.Parachute))
		{
			parachuteAnim.enabled = true;
		}
		CanvasObject.SetActive(true);

		// The method is looked up by its string name, so renaming AfterLandingOnground silently
		// stops this call.
		Invoke("AfterLandingOnground", 1f);
	}

	void AfterLandingOnground()
	{
		anim.SetBool("IsLand", false);

	}
}
