/*
 * Drives a player-controlled creature body: input from Run, Walk, Attack, Jump and Throw sets a
 * GoatState and a movement vector, FixedUpdate turns them into rigidbody velocity or forces, and
 * timed coroutines move the state back to idle. Update keeps the body inside fixed x/z limits,
 * tilts it to the ground slope and checks for pallets. Hit scores each touched object by matching
 * substrings of its name and hands points, sounds and effects to GameController and SoundManager.
 * IncreaseAchievementCount then counts mission progress. Start must run before any animation call,
 * because PlayAnimation indexes the clip list that Start builds from the loaded model.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoatController : MonoBehaviour
{  
	/// <summary>
	/// Kept in the private state field and exposed through State. Run, Walk, Jump, Throw and
	/// BecomeIdle each refuse to leave certain states, so a change has to be checked against every
	/// guard list below.
	/// </summary>
	public enum GoatState {
		kGoatStateIdle,
		kGoatStateWalking,
		kGoatStateRunning,	
		kGoatStateDeath,
		kGoatStateTurnLeft,
		kGoatStateTurnRight,
		kGoatStateAttack,
		kGoatStateAngry,
		kGoatStateJumpingUp,
		kGoatStateJumpingDown,
		kGoatStateExploding,
		kGoatStateExplodingDown,
		kGoatStateHowl,
		kGoatStateDying,
		kGoatStateThrow,
		kGoatStateRest,

	};
	
	/// <summary>
	/// Overwritten in SetupDino by the instantiated model. Every animation call goes through this
	/// object's Animation component.
	/// </summary>
	public GameObject model;	
	public GameObject shadow;
	public UILabel coinLabel;	
	
	public GameObject [] bloodEffects;
	public GameObject [] cityEffects;
	public GameObject fireworks;
	
	public GameObject rainEffect;
	public GameObject fireRainEffect;
	public GameObject snowStormEffect;
	public GameObject tornadoEffect;
	
	public AudioClip eatingClip;
	public AudioClip walkingClip;
	public AudioClip lowEnergyClip;
	public AudioClip levelChangeClip;
		
	/// <summary>
	/// Set by the first instance to reach Awake. Later instances leave it unchanged.
	/// </summary>
	static GoatController sharedInstance;
	
	/// <summary>
	/// Clip names in the order the model's Animation component enumerates them. PlayAnimation takes
	/// an index into this list, so index meanings depend on the loaded model.
	/// </summary>
	private List<string> animations;
  
	private GoatState state;
	/// <summary>
	/// x is a turn rate in degrees per second and y is the forward speed factor. Both are already
	/// scaled by level in Run and Walk.
	/// </summary>
	private Vector2 movingVec = Vector2.zero;
	
	/// <summary>
	/// Half the collider height, used as the ground raycast length in IsGrounded.
	/// </summary>
	private float distToGround;
			
	private float prevYPos;
	
	private float maxLimit = 298f;
	/// <summary>
	/// Playfield bounds that Update clamps the position to. Start sets them and widens them for two
	/// scenes.
	/// </summary>
	private float xUpLimit;
	private float xDownLimit;
	private float zDownLimit;
	private float zUpLimit;
	private float yMin;
	
	
	private float yCheck;

	/// <summary>
	/// Counts IsGrounded calls so the raycast runs only on every third call.
	/// </summary>
	private int rayCastCount;
	
	private int cointCount;
	private int achCount;
	private int totalKillings;
	private int raptorCount;
	private int containersCount;
	private int tackleCount;
	
	/// <summary>
	/// Once true it is never cleared here. It makes FixedUpdate bend the forward direction, and it
	/// stops slope rotation and most animation changes.
	/// </summary>
	[HideInInspector]public bool hasDied;	
	/// <summary>
	/// Refreshed every Update from IsOnPallet. While true, FixedUpdate zeroes velocity and skips
	/// all movement.
	/// </summary>
	[HideInInspector]public bool isElevating;
	
	/// <summary>
	/// Cached ground result returned by IsGrounded on the calls that skip the raycast.
	/// </summary>
	private bool lastRaycastValue;
	
	/// <summary>
	/// True while the Attack clip plays. It keeps Run, Walk and BecomeIdle from replacing that clip
	/// until GetToIdle clears it.
	/// </summary>
	private bool isAttackingAnim = false;
	
	private bool onPallet;
	
	private bool isFireworksPlayed;
	
	private bool isBreathingFire;

	private int lightPosts;
	
	private bool isOnWater;
	
	private CapsuleCollider capsuleCollider;
	
	private AudioSource eatingSource;
	private AudioSource walkingSource;
	private AudioSource lowEnergySource;
	private AudioSource levelChangeSource;
	
	/// <summary>
	/// Registers the singleton before any Start runs, so other objects' Start methods can already
	/// reach SharedController.
	/// </summary>
	void Awake()
	{
		if(sharedInstance == null)
		{			
			sharedInstance = this;			
		}
		cointCount = 0;
		isFireworksPlayed = false;
	}
	
	// Use this for initialization
	void Start ()
	{			
		isOnWater = true;
		
		// Each of the four sources is added at runtime with playOnAwake off, so none of them
		// sounds until Play is called. Only the walking source loops.
		eatingSource = gameObject.AddComponent<AudioSource>();
		eatingSource.clip = eatingClip;
		eatingSource.volume = 0.3f;
		eatingSource.playOnAwake = false;		
		eatingSource.rolloffMode = AudioRolloffMode.Linear;
		
		walkingSource = gameObject.AddComponent<AudioSource>();
		walkingSource.clip = walkingClip;
		walkingSource.volume = 0.45f;
		walkingSource.loop = true;
		walkingSource.playOnAwake = false;		
		walkingSource.rolloffMode = AudioRolloffMode.Linear;
		
		lowEnergySource = gameObject.AddComponent<AudioSource>();
		lowEnergySource.clip = lowEnergyClip;
		lowEnergySource.volume = 1.0f;
		lowEnergySource.loop = false;
		lowEnergySource.playOnAwake = false;		
		lowEnergySource.rolloffMode = AudioRolloffMode.Linear;

		levelChangeSource = gameObject.AddComponent<AudioSource>();
		levelChangeSource.clip = levelChangeClip;
		levelChangeSource.volume = 1.0f;
		levelChangeSource.loop = false;
		levelChangeSource.playOnAwake = false;		
		levelChangeSource.rolloffMode = AudioRolloffMode.Linear;

		// Baseline for IsGoingDown, which compares each later height against the previous one.
		prevYPos = this.transform.position.y;
		
		animations = new List<string>();	
		state = GoatState.kGoatStateIdle;
										
		// Read once from the bounds here, so later changes to the collider size are not reflected
		// in the ground ray length.
		distToGround = collider.bounds.extents.y;		
		
		capsuleCollider = this.gameObject.GetComponent<CapsuleCollider>();
		
		xUpLimit = 495f;
		xDownLimit = 2f;
		zUpLimit = 495f;
		zDownLimit = 3f;
		yMin = 0.27f;
		
		yCheck = 0.25f;
		
		// These two scenes get negative lower bounds on x and z and tighter upper bounds than the
		// 2–495 default.
		if(Application.loadedLevelName.Equals("GamePlayScene1") || Application.loadedLevelName.Equals("GamePlayScene4"))
		{
			xUpLimit = 470f;
			zDownLimit = -313f;
			zUpLimit = 470f;
			xDownLimit = -313f;
		}
		
		isAttackingAnim = false;
		
		
		
		// SetupDino must come before GetAllAnimations, because the clip list is read from the
		// model that SetupDino creates.
		SetupDino();
		GetAllAnimations();				
	
		// Without a Controller, the coin label stays as set in the scene and the scale keeps its
		// prefab value.
		if(Controller.SharedController())
		{
			if(!Controller.SharedController().isMissions)
			{
				coinLabel.gameObject.SetActive(false);
			}
			else
			{
				coinLabel.text = "0/" + Controller.SharedController().GetMissionCount();
			}
			
			UpdateScale();
		}
		lightPosts = 0;

		containersCount = 0;
		
		tackleCount = 0;
		
		onPallet = false;
		
		
		state = GoatState.kGoatStateIdle;
	}
	
	/// <summary>
	/// Drops the looping walk sound from its start volume of 0.45 to 0.1. Nothing here raises it
	/// again.
	/// </summary>
	public void DecreaseWalkingSourceVolume()
	{
		walkingSource.volume = 0.1f;
	}
	
	/// <summary>
	/// Scale grows 0.05 per level from 0.35 at level 1 and is capped at 1.1. For example, level 5
	/// gives 0.55, level 16 reaches exactly 1.1, and level 20 computes 1.3, which is clamped to
	/// 1.1. Passing newLevel uses that value instead and also plays the level-change sound and
	/// tornado.
	/// </summary>
	public void UpdateScale(int newLevel = -1)
	{
		if(Controller.SharedController())
		{
			int curLevel = Controller.SharedController().GetLevel();
			float newScale = 0f;
			
			if(newLevel == -1)
			{
				// The -1 default means "use the current level" and plays no effect, which is how
				// Start calls it.
				newScale =  0.35f + 0.05f * (curLevel - 1);
			}
			else
			{
				newScale =  0.35f + 0.05f * (newLevel - 1);
				PlayLevelChangeEffect();
			}
				
			if(newScale > 1.1f)
			{
				 newScale = 1.1f;				
			}
			transform.localScale = new Vector3(newScale, newScale, newScale);			
		}				
	}
	
	/// <summary>
	/// Shows the tornado effect for two seconds alongside the level-change sound.
	/// </summary>
	void PlayLevelChangeEffect()
	{
		levelChangeSource.Play();
		tornadoEffect.SetActive(true);
		StartCoroutine(HideTornadoEffect());
	}
	
	IEnumerator HideTornadoEffect()
	{
		yield return new WaitForSeconds(2f);	
		tornadoEffect.SetActive(false);
	}
	
	/// <summary>
	/// Plays clip 12 after a one-second wait, then lets GetToIdle pick the next clip once that
	/// clip's length has passed.
	/// </summary>
	IEnumerator GotoEndRest()
	{
		yield return new WaitForSeconds(1f);
		float delay = PlayAnimation(12);
		StartCoroutine(GetToIdle(delay));		
	}
	
	/// <summary>
	/// Loads prefab "Dinos/Dino_N" from Resources, parents it under this object and applies a
	/// per-number local offset and scale. A number outside 1–3 keeps position and scale at
	/// Vector3.zero. The main camera is then told to follow the model.
	/// </summary>
	void SetupDino()
	{
		int dinoNumber = 1;
		if(Controller.SharedController())
		{
			dinoNumber = Controller.SharedController().dinoNumber;
		}
		Vector3 dinoPos = Vector3.zero;
		Vector3 dinoScale = Vector3.zero;
		
		if(dinoNumber == 1)
		{
			dinoPos = new Vector3(0f,.8778413f,0f);
			dinoScale = new Vector3(3.33f, 3.33f, 3.33f);	
		}
		else if(dinoNumber == 2)
		{
			dinoPos = new Vector3(0f,.8033776f,2.265625f);
			dinoScale = new Vector3(1.3f, 1.3f, 1.3f);	
		}
		else if(dinoNumber == 3)
		{
			dinoPos = new Vector3(-0.05923056f,.7865286f,3.164622f);
			dinoScale = new Vector3(5.489232f, 5.489232f, 5.489232f);	
		}
		
		GameObject goat = Resources.Load("Dinos/Dino_" + dinoNumber, typeof(GameObject)) as GameObject;		
		model = Instantiate(goat) as GameObject;
		model.transform.parent = this.transform;			
		model.transform.localPosition = dinoPos;
		model.transform.localEulerAngles = Vector3.zero;			
		model.transform.localScale = dinoScale;	
		Camera.main.GetComponent<CameraScript>().Init(model.transform);
	}
	
	/// <summary>
	/// Waits the length of the model's default clip, then plays clip 1 unless a throw has started
	/// in the meantime.
	/// </summary>
	IEnumerator PlayIdleAnimation()
	{
		yield return new WaitForSeconds(model.animation.clip.length);
		if(state != GoatState.kGoatStateThrow)
		{
			ShowSmokePuff(false);
			PlayAnimation(1);
		}
	}	
	
	/// <summary>
	/// Landing on terrain ends a jump (JumpingDown becomes Idle) or an explosion fall
	/// (ExplodingDown becomes Death, with recovery scheduled after two seconds).
	/// </summary>
	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.CompareTag("TerrainTag") )
		{		
			if(state == GoatState.kGoatStateJumpingDown)
			{
				state = GoatState.kGoatStateIdle;				
			}
			else if(state == GoatState.kGoatStateExplodingDown)
			{
				state = GoatState.kGoatStateDeath;
				StartCoroutine(GetBackExplodeNormal(2f));				
			}			
		}
		else if(other.gameObject.name == "Gas_Tank")
		{
			// Renaming makes this branch match the tank only once. It also makes the later Hit on
			// this tank fall into the "Gas_Tank2" case.
			other.gameObject.name = "Gas_Tank2";
			SoundManager.SharedController().PlayExplosionSound();
			GameObject explosion = Instantiate(GameController.SharedController().explosionEffect) as GameObject;
			explosion.transform.parent = this.transform;
			explosion.transform.position = this.transform.position;
			explosion.SetActive(true);
			// The spawned explosion is a child of this object, so it moves with the body for its
			// six-second life.
			Destroy(explosion, 6f);	
			StartCoroutine(StartExplosion());
		}
	}
	
	/// <summary>
	/// Waits one second after the tank explosion starts, then damages everything within 20 units of
	/// the body's collider center.
	/// </summary>
	IEnumerator StartExplosion()
	{
		yield return new WaitForSeconds(1f);
		ExplosionDamage(this.collider.bounds.center, 20f);
	}
	
	/// <summary>
	/// Each non-terrain collider other than this one that carries ObjectScript or HumanScript gets
	/// an "AddExplosionForce" message with this position and is scored through Hit. shouldHide is
	/// true, so no object name is shown for these hits.
	/// </summary>
	void ExplosionDamage(Vector3 center, float radius)
	{
		Collider[] hitColliders = Physics.OverlapSphere(center, radius);
		
		for (int i = 0; i < hitColliders.Length; i++) 
		{
			if(hitColliders[i].gameObject != this.gameObject)
			{
				if(hitColliders[i].tag != "TerrainTag")
				{
					if(hitColliders[i].gameObject.GetComponent<ObjectScript>() || hitColliders[i].gameObject.GetComponent<HumanScript>())
					{
						hitColliders[i].SendMessage("AddExplosionForce", transform.position, SendMessageOptions.DontRequireReceiver);
						Hit(hitColliders[i].gameObject, true);
					}	
				}				
			}				
		}	
	}

	// Update is called once per frame
	void Update ()
	{
		// Runs before clamping so FixedUpdate sees this frame's pallet result.
		isElevating = IsOnPallet();
		
		// Clamps x and z separately. A body outside both ranges is corrected on both axes in the
		// same frame.
		if(transform.position.x > xUpLimit)
		{
			transform.position = new Vector3(xUpLimit, transform.position.y, transform.position.z);	
		}
		else if(transform.position.x < xDownLimit)
		{
			transform.position = new Vector3(xDownLimit, transform.position.y, transform.position.z);	
		}
		
		if(transform.position.z > zUpLimit)
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, zUpLimit);	
		}
		else if(transform.position.z < zDownLimit)
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, zDownLimit);
		}
		
		// Slope tilting stops once the body has died.
		if(!hasDied)
		{
			RotateOnSlope();
		}
	}
	
	/// <summary>
	/// Physics step. Dying and elevating both freeze normal movement. Otherwise the state picks
	/// between steering velocity, an explosion impulse, or a constant up or down force.
	/// </summary>
	void FixedUpdate()
	{		
		if(state == GoatState.kGoatStateDying)
		{
			return;
		}
		if(isElevating)
		{
			// A pallet carries the body, so all rigidbody velocity is cancelled while elevating.
			rigidbody.velocity = Vector3.zero;
			return;
		}
		
		Rigidbody body = rigidbody;
		Transform trans = transform;
		float explosionForce = 200f;
		
		// Turns by movingVec.x degrees per second around y. Speed is forward * movingVec.y * 1.5.
		// For example, movingVec (90, 20) gives 90°/s of turn and 30 units/s along the facing
		// direction.
		if(state == GoatState.kGoatStateWalking || 
			state == GoatState.kGoatStateRunning || state == GoatState.kGoatStateAttack)
		{
			Vector3 forward_ = transform.TransformDirection(Vector3.forward);
			// After death the forward vector's z is replaced from the input quadrant. An x turn
			// inside ±30 gives 0. Opposite-sign x and y give 1 and same-sign give -1, and the
			// result is flipped when forward.x is negative.
			if(hasDied)
			{
				if(movingVec.x < 30 && movingVec.x > -30)
				{
					forward_.z = 0.0f;
				}				
				else if(movingVec.x < 0f && movingVec.y > 0f || movingVec.x > 0f && movingVec.y < 0f)
				{
					forward_.z = 1f;
				}
				else if(movingVec.x < 0f && movingVec.y < 0f || movingVec.x > 0f && movingVec.y > 0f)
				{
					forward_.z = -1f;
				}
				if(forward_.z != 0 && forward_.x < 0f)
				{
					forward_.z *= -1f;
				}
			}			
			
			// Rotate	
			trans.Rotate(0, movingVec.x * Time.deltaTime, 0);	
					
			// Speed up and down
			if (!body)
			{
				return;
			}
			
			// Overwrites the whole velocity, including any vertical fall from gravity. That is why
			// airborne motion is rebuilt below.
			body.velocity = forward_ * movingVec.y * 1.5f;				
			bool isGround = IsGrounded();
			// While airborne, vertical speed is twice the z velocity and is forced non-positive.
			// Both z = 3 and z = -3 give -6, so walking off an edge always pulls down.
			if(!isGround && !hasDied)
			{
				float yVelocity = body.velocity.z * 2f;
				
				if(yVelocity > 0)
				{
					yVelocity *= -1f;
				}
				
				body.velocity = new Vector3(body.velocity.x, yVelocity, body.velocity.z);
			}	
		}
		else if(state == GoatState.kGoatStateExploding) 
		{		
		   // Pushes the body away from its own position with strength 200 and radius 10 on every
		   // physics step for as long as the state is Exploding.
		   body.AddExplosionForce( explosionForce, trans.position, 10f ); //Apply force
		}
		else if(state == GoatState.kGoatStateJumpingUp)
		{
		    // 50000 × deltaTime per step. With the default 0.02 s physics step, that is a force of
		    // 1000 each step.
		    body.AddForce(Vector3.up * Time.deltaTime * 50000);
		}
		
		// The same downward force pulls both a normal jump and an explosion fall back to the
		// ground until OnCollisionEnter sees terrain.
		if(state == GoatState.kGoatStateJumpingDown && 
			state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown)				
		{
			body.AddForce(Vector3.down * Time.deltaTime * 50000);	
		}
		else if(state == GoatState.kGoatStateExplodingDown)		
		{
		    body.AddForce(Vector3.down * Time.deltaTime * 50000);	
		}
		else if(state == GoatState.kGoatStateAttack)
		{
			body.velocity = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Returns whichever instance Awake registered first, or null before any Awake has run.
	/// </summary>
	public static GoatController SharedController()
	{
		return sharedInstance;
	}
  
	public GoatState State {
		get {
			return this.state;
		}
	}
	
	/// <summary>
	/// Forward component of the last Run or Walk input after level scaling, not the measured
	/// rigidbody speed.
	/// </summary>
	public float Speed {
		get {
			return movingVec.y;
		}
	}
	
	/// <summary>
	/// Delayed BecomeIdle. It still obeys BecomeIdle's state guard when it fires.
	/// </summary>
	IEnumerator BecomeIdleAgain(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		BecomeIdle();
	}
	
	/// <summary>
	/// Forcing JumpingDown first is what lets BecomeIdle leave the Throw state, which BecomeIdle
	/// otherwise refuses to change.
	/// </summary>
	IEnumerator BecomeIdleAgain2(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		state = GoatState.kGoatStateJumpingDown;
		BecomeIdle();
	}
	
	/// <summary>
	/// Plays clip 10 without changing the state, so movement continues. GetToIdle restores the
	/// state's own clip after the clip length.
	/// </summary>
	public void Attack()
	{					
		if(!hasDied)
		{
			if(state == GoatState.kGoatStateIdle || 
				state == GoatState.kGoatStateRunning || state == GoatState.kGoatStateWalking)
			{
				float animLength = PlayAnimation(10);	
				isAttackingAnim = true;
				StartCoroutine(GetToIdle(animLength));
			}		
		}
	}
	
	public void BreathFire()
	{					
	}
	
	/// <summary>
	/// After the delay, clears the fire flag and returns to idle through BecomeIdle's guards.
	/// </summary>
	IEnumerator ToggleBreathFire(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		isBreathingFire = false;
		BecomeIdle();
	}
	
	/// <summary>
	/// Restores the looping clip for the current state after a one-shot clip. Idle plays 1, Running
	/// plays 2, Walking plays 8, and Rest plays 0 and becomes Idle. It does nothing after death or
	/// during a throw, and in that case it leaves isAttackingAnim set.
	/// </summary>
	IEnumerator GetToIdle(float delay)
	{
		yield return new WaitForSeconds(delay);	
		if( !hasDied && state != GoatState.kGoatStateThrow)
		{	
			if(state == GoatState.kGoatStateIdle)
			{
				ShowSmokePuff(false);
				PlayAnimation(1);					
			}		
			else if(state == GoatState.kGoatStateRunning)
			{
				ShowSmokePuff(true);	
				PlayAnimation(2);	
			}
			else if(state == GoatState.kGoatStateWalking)
			{
				ShowSmokePuff(true);	
				PlayAnimation(8);	
			}	
			else if(state == GoatState.kGoatStateRest)
			{
				ShowSmokePuff(false);
				PlayAnimation(0);	
				state = GoatState.kGoatStateIdle;
			}		
			
			isAttackingAnim = false;		
		}
	}
	
	/// <summary>
	/// Scales the input by 0.75, then adds 5% per level above 1, with the level capped at 10. Input
	/// (100, 40) at level 5 gives (75, 30) and then (90, 36). At level 10 or higher the total
	/// factor is 0.75 × 1.45.
	/// </summary>
	public void Run(Vector2 moveVelocity)
	{
		moveVelocity = new Vector2(moveVelocity.x * 0.75f, moveVelocity.y * 0.75f);
		if(Controller.SharedController())
		{
			int curLevel = Controller.SharedController().GetLevel();
			if(curLevel > 10)
			{
				curLevel = 10;
			}
			moveVelocity = new Vector2(moveVelocity.x + (curLevel - 1 )* 0.05f * moveVelocity.x, moveVelocity.y + (curLevel - 1) * 0.05f * moveVelocity.y);			
		}
		// The vector is stored even when the guard below refuses the state change, so steering and
		// speed still update mid-jump or mid-throw.
		movingVec = moveVelocity;
		
		// Only a change into Running starts the move sound and the run clip. Repeated calls while
		// already running only update movingVec.
		if(state != GoatState.kGoatStateRunning&& state != GoatState.kGoatStateJumpingUp && 
			state != GoatState.kGoatStateJumpingDown && 
			state != GoatState.kGoatStateAttack && 
			state != GoatState.kGoatStateExploding && 
			state != GoatState.kGoatStateExplodingDown && state != GoatState.kGoatStateThrow && state != GoatState.kGoatStateRest)
		{
			state = GoatState.kGoatStateRunning;
			SoundManager.SharedController().PlayGoatMove();
			
			if(!hasDied && !isAttackingAnim)
			{
				PlayAnimation(2);	
				ShowSmokePuff(true);		
			}
		}		
	}
	
	/// <summary>
	/// Same level scaling as Run. It differs only in the target state and clip: Walking and clip 8
	/// instead of Running and clip 2.
	/// </summary>
	public void Walk(Vector2 moveVelocity)
	{		
		moveVelocity = new Vector2(moveVelocity.x * 0.75f, moveVelocity.y * 0.75f);
		if(Controller.SharedController())
		{
			int curLevel = Controller.SharedController().GetLevel();
			if(curLevel > 10)
			{
				curLevel = 10;
			}
			moveVelocity = new Vector2(moveVelocity.x + (curLevel - 1 )* 0.05f * moveVelocity.x, moveVelocity.y + (curLevel - 1) * 0.05f * moveVelocity.y);			
		}
		movingVec = moveVelocity;	
		if(state != GoatState.kGoatStateWalking && state != GoatState.kGoatStateJumpingUp && 
			state != GoatState.kGoatStateJumpingDown && 
			state != GoatState.kGoatStateAttack && 
			state != GoatState.kGoatStateExploding && 
			state != GoatState.kGoatStateExplodingDown && state != GoatState.kGoatStateThrow && state != GoatState.kGoatStateRest)
		{
			state = GoatState.kGoatStateWalking;
			SoundManager.SharedController().PlayGoatMove();
			
			if(!hasDied && !isAttackingAnim)
			{
				PlayAnimation(8);	
				ShowSmokePuff(true);		
			}
		}	
	}
	
	/// <summary>
	/// Idle, Dying, Death and Throw are never changed by this method. Any other state becomes Idle
	/// and stops the move sound, and the idle clip is replaced only when alive and not attacking.
	/// </summary>
	public void BecomeIdle(bool toReset = false)
	{
		if(state != GoatState.kGoatStateIdle && state != GoatState.kGoatStateDying 
			&& state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateThrow)
		{
			state = GoatState.kGoatStateIdle;	
			SoundManager.SharedController().StopGoatMove();
			if(!hasDied && !isAttackingAnim)
			{
				if(toReset == false)
				{			
					PlayAnimation(1);						
				}
				else
				{					
					PlayAnimation(1);
				}
				ShowSmokePuff(false);		
			}
		}
	}
	
	private void ShowSmokePuff(bool show)
	{
	}	
	
	/// <summary>
	/// Scores a touched object by the first matching substring in its name. Branch order decides
	/// ambiguous names, so "Barrel" sits above "Bar", "WateringCan" above "Can", and
	/// "StreetlightCopter" above "Streetlight", and a new entry must go above any broader one that
	/// would also match it. Each branch sets score, display text, sound and an optional pooled
	/// effect. After the chain, killing milestones and the score update run for every name,
	/// including unmatched ones, which score 0.
	/// </summary>
	public void Hit(GameObject obj, bool shouldHide = false)	
	{	
		string objName = obj.name;		
		int score = 0;
		// Snapshot used at the end so the 20 and 60 milestone sounds fire only on the hit that
		// actually raised the count.
		int lastKillings = totalKillings;
		string displayObjectName = string.Empty;
		GameObject fxObj = null;
		
		int missionNumber = 0;
		int envNumber = 0;
		if(Controller.SharedController())
		{
			missionNumber = Controller.SharedController().missionNumber;
			envNumber = Controller.SharedController().envNumber;
		}
		if(objName.Contains("Barrel"))
		{
			score = 1;
			if(objName.Contains("Barrel6"))
			{
				SoundManager.SharedController().PlayWaterSound();
			}
			displayObjectName = "Barrel";
			SoundManager.SharedController().PlayBarrelClip();
		}
		else if(objName.Contains("Carrot"))
		{
			score = 1;
			displayObjectName = "Carrot";
			SoundManager.SharedController().PlayPumpkinCarrotSound();			
			fxObj = cityEffects[9];
		}
		else if(objName.Contains("Car") && !objName.Contains("Cargo") && !objName.Contains("Cart"))
		{
			// Names containing "Carrot" were already caught above. "Cargo" and "Cart" are excluded
			// here so that they reach their own branches further down.
			score = 10;
			displayObjectName = "Car";
			SoundManager.SharedController().PlayCarHitClip();
			fxObj = cityEffects[8];
		}
		else if(objName.Contains("WateringCan"))
		{
			score = 2;
			displayObjectName = "Watering Can";
			SoundManager.SharedController().PlayWoodSound();
		}		
		else if(objName.Contains("Bench"))
		{
			score = 1;
			displayObjectName = "Bench";
			SoundManager.SharedController().PlayBenchClip();			
		}
		else if(objName.Contains("Chest"))
		{
			score = 5;
			displayObjectName = "Chest";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("Bag"))
		{
			score = 1;
			displayObjectName = "Bag";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("Basket"))
		{
			score = 2;
			displayObjectName = "Basket";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("Ant"))
		{
			score = 10;
			displayObjectName = "Fire Ant";
			SoundManager.SharedController().PlayAnimalSound();			
			ShowBloodEffect(obj.transform.position);	
		}
		else if(objName.Contains("Praying Mantis"))
		{
			score = 10;
			displayObjectName = "Praying Mantis";
			SoundManager.SharedController().PlayAnimalSound();			
			ShowBloodEffect(obj.transform.position);	
		}
		else if(objName.Contains("Recluse Spider"))
		{
			score = 10;
			displayObjectName = "Recluse Spider";
			SoundManager.SharedController().PlayAnimalSound();			
			ShowBloodEffect(obj.transform.position);	
		}
		else if(objName.Contains("Scorpion"))
		{
			score = 10;
			displayObjectName = "Scorpion";
			SoundManager.SharedController().PlayAnimalSound();			
			ShowBloodEffect(obj.transform.position);	
		}
		else if(objName.Contains("Hammock"))
		{
			score = 1;
			displayObjectName = "Hammock";
			SoundManager.SharedController().PlayWoodSound();			
		}		
		else if(objName.Contains("Crate"))
		{
			score = 1;
			displayObjectName = "Crate";
			SoundManager.SharedController().PlayCrateSound();			
		}		
		else if(objName.Contains("LION"))
		{
			score = 30;
			displayObjectName = "Lion";
			SoundManager.SharedController().PlayAnimalSound();
			ShowBloodEffect(obj.transform.position);	
		}		
		else if(objName.Contains("Pack"))
		{
			score = 1;
			displayObjectName = "Pack";
			SoundManager.SharedController().PlayPackSound();			
		}
		else if(objName.Contains("Gas_Tank2"))
		{
			score = 5;
			displayObjectName = "Gas Tank";
			SoundManager.SharedController().PlayMetalSound();			
		}
		else if(objName.Contains("Ladder"))
		{
			score = 2;
			displayObjectName = "Ladder";
			SoundManager.SharedController().PlayLadderSound();			
		}
		else if(objName.Contains("football"))
		{
			score = 100;
			displayObjectName = "Football";	
			fxObj = cityEffects[13];
			SoundManager.SharedController().PlayWoodSound();			
		}		
		else if(objName.Contains("Chair") || objName.Contains("chair"))
		{
			score = 2;
			displayObjectName = "Chair";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("Evac"))
		{
			score = 5;	
			displayObjectName = "Stairs";
			SoundManager.SharedController().PlayEvacSound();			
		}
		else if(objName.Contains("Stool") || objName.Contains("stool"))
		{
			score = 2;	
			displayObjectName = "Stool";
			SoundManager.SharedController().PlayWoodSound();			
		}		
		else if(objName.Contains("Sofa") || objName.Contains("sofa"))
		{
			score = 2;	
			displayObjectName = "Sofa";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if((objName.Contains("Bar") || objName.Contains("bar")) && !objName.Contains("Road_Barrier"))
		{
			score = 5;
			displayObjectName = "Bar";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("Bed") || objName.Contains("bed"))
		{
			score = 5;
			displayObjectName = "Bed";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("Screen") || objName.Contains("screen"))
		{
			score = 5;
			displayObjectName = "Screen";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("Shelf") || objName.Contains("shelf"))
		{
			score = 5;
			displayObjectName = "Shelf";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("Sink") || objName.Contains("sink"))
		{
			score = 5;
			displayObjectName = "Sink";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("NightStand"))
		{
			score = 5;
			displayObjectName = "Night Stand";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("Plant"))
		{
			score = 5;
			displayObjectName = "Plant";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("FlowerPot"))
		{
			score = 5;
			displayObjectName = "Flower Pot";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("banana") || objName.Contains("Banana"))
		{
			score = 5;
			displayObjectName = "Banana";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("Ball"))
		{
			score = 5;
			displayObjectName = "Ball";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("Lamp"))
		{
			score = 2;
			displayObjectName = "Lamp";
			SoundManager.SharedController().PlayMetalSound();
			SoundManager.SharedController().PlayBoltClip();
			fxObj = cityEffects[4];
		}
		else if(objName.Contains("Rope"))
		{
			score = 2;	
			displayObjectName = "Rope";
			SoundManager.SharedController().PlayWoodSound();			
		}	
		else if(objName.Contains("Table"))
		{
			score = 2;
			displayObjectName = "Table";
			SoundManager.SharedController().PlayTableSound();			
		}
		else if(objName.Contains("Pot"))
		{
			score = 2;
			displayObjectName = "Pot";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(objName.Contains("Wheel"))
		{
			score = 2;
			displayObjectName = "Wheel";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("Lumber"))
		{
			score = 4;
			displayObjectName = "Lumber";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("Pumpkin"))
		{
			score = 2;	
			displayObjectName = "Pumpkin";
			SoundManager.SharedController().PlayPumpkinCarrotSound();
			fxObj = cityEffects[9];
		}
		else if(objName.Contains("Watermelon"))
		{
			score = 2;
			displayObjectName = "Watermelon";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("Watertank"))
		{
			score = 2;
			displayObjectName = "Water Tank";		
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("Well"))
		{
			score = 5;
			displayObjectName = "Well";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("Rock")) 
		{
			score = 2;	
			displayObjectName = "Rock";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("Trough"))
		{
			score = 4;	
			displayObjectName = "Trough";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("Straw"))
		{
			score = 4;
			displayObjectName = "Straw";
			if(objName.Contains("Straw2"))
			{
				fxObj = cityEffects[6];	
			}
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("Pallet"))
		{
			score = 1;
			displayObjectName = "Pallet";
			SoundManager.SharedController().PlayPalletClip();			
		}		
		else if(objName.Contains("Box") && !objName.Contains("IceCreamBox"))
		{
			score = 1;
			displayObjectName = "Box";
			if(objName.Contains("Box2"))
			{
				SoundManager.SharedController().PlayArrowRainSound();
			}
			else if(objName.Contains("Box1"))
			{
				fxObj = cityEffects[7];
				SoundManager.SharedController().PlayWoodSound();	
			}
			else
			{
				SoundManager.SharedController().PlayWoodSound();
			}
		}
		else if(objName.Contains("Pipe"))
		{
			score = 5;
			displayObjectName = "Pipe";
			SoundManager.SharedController().PlayMetalSound();			
		}
		else if(objName.Contains("IceCreamBox"))
		{
			score = 10;
			displayObjectName = "Ice Cream Box";
			SoundManager.SharedController().PlayMetalSound();			
		}
		else if(objName.Contains("Road_Barrier"))
		{
			score = 5;
			displayObjectName = "Road Barrier";
			SoundManager.SharedController().PlayRoadBarrierClip();			
		}
		else if(objName.Contains("Signboard"))
		{
			score = 3;
			displayObjectName = "Signboard";
			SoundManager.SharedController().PlaySignboardClip();			
		}
		else if(objName.Contains("Boat"))
		{
			score = 3;	
			displayObjectName = "Boat";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("Brazier"))
		{
			score = 3;
			displayObjectName = "Brazier";
			SoundManager.SharedController().PlayBrazierSound();			
		}
		else if(objName.Contains("BusStop"))
		{
			score = 3;
			displayObjectName = "Bus Stop";
			SoundManager.SharedController().PlayBusStopClip();			
		}
		else if(objName.Contains("Bucket"))
		{
			score = 2;
			displayObjectName = "Bucket";
			SoundManager.SharedController().PlayBucketSound();			
		}
		else if(objName.Contains("StreetlightCopter"))
		{
			score = 3;
			displayObjectName = "Streetlight";
			SoundManager.SharedController().PlayMetalSound();			
		}		
		else if(objName.Contains("Streetlight"))
		{
			score  = 3;
			displayObjectName = "Streetlight";
			fxObj = cityEffects[4];
			SoundManager.SharedController().PlayBoltSound();
			SoundManager.SharedController().PlayMetalSound();			
			
			// Only the exact 20th streetlight starts the fire rain, which is destroyed after 30
			// seconds. A message is shown for two seconds.
			lightPosts++;			
			if(lightPosts == 20)
			{
				fireRainEffect.SetActive(true);
				Destroy(fireRainEffect, 30);
				GameController.SharedController().msgLabel.gameObject.SetActive(true);
				GameController.SharedController().msgLabel.text = "Fire Time";
				StartCoroutine(HideMsgLabel());
			}
		}
		else if(objName.Contains("Tire")) 
		{
			score = 1;
			displayObjectName = "Tire";
			SoundManager.SharedController().PlayTireClip();			
		}
		else if(objName.Contains("Cabbage"))
		{
			score = 1;
			displayObjectName = "Cabbage";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(objName.Contains("Trex"))
		{
			score = 50;			
			displayObjectName = "T Rex";
			ShowBloodEffect(obj.transform.position);	
		}
		else if(objName.Contains("Raptor"))
		{
			score = 50;			
			displayObjectName = "Raptor";
			ShowBloodEffect(obj.transform.position);			
			raptorCount++;
		}
		else if(objName.Contains("Cliff"))
		{
			score = 2;
			displayObjectName = "Cliff";
			SoundManager.SharedController().PlayWoodSound();			
		}		
		else if(objName.Contains("Shroom"))
		{
			// Adds time instead of points: score stays 0 and no name is shown.
			displayObjectName = string.Empty;
			fxObj = cityEffects[5];
			SoundManager.SharedController().PlayShroomSound();			
			GameController.SharedController().IncreaseTime();		
		}
		else if(objName.Contains("Trash"))
		{
			score = 1;
			displayObjectName = "TrashCan";
			SoundManager.SharedController().PlayTrashClip();			
		}
		else if(objName.Contains("Tree"))
		{
			score = 10;
			displayObjectName = "Tree";
			SoundManager.SharedController().PlayTreeSound();			
			SoundManager.SharedController().PlayFallingLeavesClip();
			fxObj = cityEffects[0];
		}
		else if(objName.Contains("Umbrella") || objName.Contains("Unmbrella"))
		{
			score = 3;
			displayObjectName = "Umbrella";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("Powrbox"))
		{
			score = 2;
			displayObjectName = "Powerbox";
			SoundManager.SharedController().PlayPowerBoxSound();
			fxObj = cityEffects[12];
		}		
		else if(objName.Contains("Gas_Banner"))
		{
			score = 15;
			displayObjectName = "Gas Banner";
			SoundManager.SharedController().PlayMetalSound();			
		}
		else if(objName.Contains("Grill"))
		{
			score = 2;
			displayObjectName = "Grill";
			SoundManager.SharedController().PlayGrillSound();			
		}
		else if(objName.Contains("Gas_bottle"))
		{
			score = 2;
			displayObjectName = "Gas Bottle";
			SoundManager.SharedController().PlayGasBottleSound();			
		}
		else if(objName.Contains("Metal_Fance") || objName.Contains("Metal_Fence2"))
		{
			score = 5;
			displayObjectName = "Metal Fence";
			SoundManager.SharedController().PlayMetalFence();			
		}
		else if(objName.Contains("Fence") || objName.Contains("fence"))		
		{
			score = 2;
			displayObjectName = "Fence";
			SoundManager.SharedController().PlayWoodenFenceSound();	
			fxObj = cityEffects[1];
		}
		else if(objName.Contains("Hydrant"))
		{
			score = 2;
			displayObjectName = "Hydrant";
			SoundManager.SharedController().PlayMetalSound();			
			GameController.SharedController().IncreaseHydrants();
		}
		else if(objName.Contains("Hydrant1"))
		{
			score = 2;
			displayObjectName = "Hydrant";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(objName.Contains("Mailbox"))
		{
			score = 2;
			displayObjectName = "Mailbox";
			SoundManager.SharedController().PlayMailboxSound();			
			fxObj = cityEffects[11];
		}
		else if(objName.Contains("Cargo"))
		{
			score = 2;
			displayObjectName = "Cargo";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("Cart"))
		{
			score = 2;
			displayObjectName = "Cart";
			SoundManager.SharedController().PlayCartSound();			
		}		
		else if(objName.Contains("Fishnet"))
		{
			score = 2;
			displayObjectName = "Fishnet";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(objName.Contains("BeachNet"))
		{
			score = 2;
			displayObjectName = "Beach Net";
			SoundManager.SharedController().PlayMetalSound();
		}
		else if(objName.Contains("Flowers"))
		{
			score = 2;
			displayObjectName = "Flowers";
			SoundManager.SharedController().PlayFlowerSound();
		}
		else if(objName.Contains("Food"))
		{
			score = 2;
			displayObjectName = "Food";
			SoundManager.SharedController().PlayWoodSound();
		}
		else if(objName.Contains("Garbage"))
		{
			score = 2;
			displayObjectName = "Garbage";
			SoundManager.SharedController().PlayWoodSound();
		}				
		else if(objName.Contains("Car"))
		{
			score = 10;
			displayObjectName = "Car";
			SoundManager.SharedController().PlayMetalSound();
			SoundManager.SharedController().PlayCarHitClip();
			fxObj = cityEffects[8];
		}
		else if(objName.Contains("Train"))
		{
			score = 30;
			displayObjectName = "Train";
			SoundManager.SharedController().PlayMetalSound();
			fxObj = cityEffects[8];
		}		
		else if(objName.Contains("Tash"))
		{
			score = 3;
			displayObjectName = "Trash";
			SoundManager.SharedController().PlayTrashClip();			
		}
		else if(objName.Contains("Plane") || objName.Contains("plane"))
		{
			score  = 50;
			displayObjectName = "Plane";
			SoundManager.SharedController().PlayMetalSound();
			fxObj = cityEffects[8];
		}
		else if(objName.Contains("Can"))
		{
			score = 5;
			displayObjectName = "Watering Can";
			SoundManager.SharedController().PlayMetalSound();			
		}		
		else if(objName.Contains("Huey") || objName.Contains("Helicopter"))
		{
			score  = 50;
			displayObjectName = "Helicopter";
			SoundManager.SharedController().PlayMetalSound();
			fxObj = cityEffects[8];
		}
		else if(objName.Contains("Container"))
		{
			score = 5;
			displayObjectName = "Container";
			SoundManager.SharedController().PlayContainerSound();
			fxObj = cityEffects[10];
			containersCount++;
			if(containersCount == 20)
			{
				snowStormEffect.SetActive(true);
				Destroy(snowStormEffect, 30);
				GameController.SharedController().msgLabel.gameObject.SetActive(true);
				GameController.SharedController().msgLabel.text = "Snow Game";
				StartCoroutine(HideMsgLabel());
			}
		}		
		else if(objName.Contains("wall") || objName.Contains("Wall"))
		{
			score = 2;
			displayObjectName = "Wall";
			SoundManager.SharedController().PlayWallSound();
			fxObj = cityEffects[2];
		}
		else if(objName.Contains("Billboard"))
		{
			score = 5;
			displayObjectName = "Billboard";
			SoundManager.SharedController().PlayMetalSound();			
		}
		else if(objName.Contains("Angela") || objName.Contains("Jadine") || objName.Contains("Female"))
		{
			score = 15;	
			displayObjectName = "Woman";
			if(!objName.Contains("Ragdoll"))
			{												   
				ShowBloodEffect(obj.transform.position);	
			}
			SoundManager.SharedController().PlayFemaleSound();
			GameController.SharedController().IncreaseKillings();
		}
		else if(objName.Contains("Zombie"))
		{
			score = 15;	
			displayObjectName = "Zombie";
			ShowBloodEffect(obj.transform.position);	
			GameController.SharedController().IncreaseKillings();
		}
		else if(objName.Contains("ELEPHANT"))
		{
			score = 30;
			displayObjectName = "Elephant";
			ShowBloodEffect(obj.transform.position);
			SoundManager.SharedController().PlayAnimalSound();			
		}
		else if(objName.Contains("Tiger"))
		{
			score = 30;
			displayObjectName = "Tiger";
			ShowBloodEffect(obj.transform.position);
			SoundManager.SharedController().PlayAnimalSound();			
		}
		
		else if(objName.Contains("hana") || objName.Contains("mimi") || objName.Contains("nana"))
		{
			score = 15;	
			displayObjectName = "Girl";
			ShowBloodEffect(obj.transform.position);
			// Only these human and knight branches raise totalKillings. Other kill branches report
			// through GameController.IncreaseKillings instead.
			totalKillings++;
			SoundManager.SharedController().PlayFemaleSound();
		}
		else if(objName.Contains("woman"))
		{
			score = 15;
			displayObjectName = "woman";
			ShowBloodEffect(obj.transform.position);	
			totalKillings++;
			SoundManager.SharedController().PlayFemaleSound();
		}
		
		else if(objName.Contains("Audience") || objName.Contains("Man") || 
				objName.Contains("man") ||  objName.Contains("Male") || objName.Contains("Marine"))
		{
			score = 15;	
			displayObjectName = "Man";
			SoundManager.SharedController().PlayAudienceSound();
			if(!objName.Contains("Ragdoll"))
			{
				ShowBloodEffect(obj.transform.position);	
			}
			totalKillings++;
			GameController.SharedController().IncreaseKillings();
		}
		else if(objName.Contains("Monster"))
		{
			score = 20;			
			displayObjectName = "Monster";
			SoundManager.SharedController().PlayMonsterSound();
			ShowBloodEffect(obj.transform.position);
		}
		else if(objName.Contains("medieval"))
		{
			score = 15;	
			displayObjectName = "Knight";
			SoundManager.SharedController().PlayAudienceSound();
			ShowBloodEffect(obj.transform.position);
			totalKillings++;
		}
		else if(objName.Contains("Cow"))
		{
			score = 5;
			displayObjectName = "Cow";
			SoundManager.SharedController().PlayAnimalSound();			
		}			
		else if(objName.Contains("Grizzly") || objName.Contains("Bear"))
		{
			score = 5;			
			displayObjectName = "Bear";
			SoundManager.SharedController().PlayAnimalSound();			
		}
		else if(objName.Contains("Deer"))
		{
			score = 5;			
			displayObjectName = "Deer";
			ShowBloodEffect(obj.transform.position);
			SoundManager.SharedController().PlayAnimalSound();
		}
		else if(objName.Contains("Chicken"))
		{
			score = 2;			
			displayObjectName = "Chicken";
			ShowBloodEffect(obj.transform.position);			
		}
		else if(objName.Contains("Cock"))
		{
			score = 2;			
			displayObjectName = "Cock";
			ShowBloodEffect(obj.transform.position);			
		}
		else if(objName.Contains("Horse"))
		{
			score = 5;			
			displayObjectName = "Horse";
			SoundManager.SharedController().PlayHorseSound();			
			ShowBloodEffect(obj.transform.position);
		}
		else if(objName.Contains("Sheep"))
		{
			score = 5;			
			displayObjectName = "Sheep";
			SoundManager.SharedController().PlayAnimalSound();			
		}
		else if(objName.Contains("Corn"))
		{
			score = 1;
			displayObjectName = "Corn";
			SoundManager.SharedController().PlayWoodSound();			
		}
		else if(objName.Contains("T-72"))
		{
			score = 20;
			displayObjectName = "Tank";
			SoundManager.SharedController().PlayT72Sound();			
		}		
		else if(objName.Contains("Jeep"))
		{
			score = 5;
			displayObjectName = "Jeep";
			SoundManager.SharedController().PlayMetalSound();			
		}
		// Checked outside the chain, so this sound is added on top of whatever branch matched.
		if(objName.Contains("Rattan") || objName.Contains("Bamboo"))
		{
			SoundManager.SharedController().PlayRattenBambooSound();
		}
		
		// Effects come from shared pooled objects in cityEffects. They are re-enabled, some
		// children are reset through "Reset" messages, and each is hidden again after four
		// seconds.
		if(fxObj != null)
		{			
			fxObj.SetActive(true);			
			if(fxObj.name.Contains("arrowRainBase"))
			{
				fxObj.transform.GetChild(0).gameObject.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
			}	
			else if(fxObj.name.Contains("sacredGround"))
			{
				fxObj.transform.GetChild(0).gameObject.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
			}	
			else if(fxObj.name.Contains("zombieGrab"))
			{
				fxObj.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
			}
			StartCoroutine(HideEffect(4f, fxObj));			
		}		
		
		// Equality plus the snapshot means each milestone sound plays once, on the hit that
		// reaches it.
		if(totalKillings == 20 && totalKillings != lastKillings)
		{
			SoundManager.SharedController().PlayAnimals20Sound();
		}
		else if(totalKillings == 60 && totalKillings != lastKillings)
		{
			SoundManager.SharedController().PlayAnimals60Sound();
		}		
		// Explosion hits keep their points but show no object name.
		if(shouldHide)
		{
			displayObjectName = string.Empty;
		}
		GameController.SharedController().UpdateScore(score, displayObjectName);
		IncreaseAchievementCount(obj, score);
	}
	
	IEnumerator HideMsgLabel()
	{
		yield return new WaitForSeconds(2f);
		GameController.SharedController().msgLabel.gameObject.SetActive(false);		
	}	
	
	/// <summary>
	/// Spawns a random entry of bloodEffects at the target and plays the eating sound. The spawned
	/// object is not destroyed here.
	/// </summary>
	void ShowBloodEffect(Vector3 targetPos)
	{			
		GameObject bloodObj = Instantiate(bloodEffects[Random.Range(0, bloodEffects.Length)]) as GameObject;
		bloodObj.transform.position = targetPos;
		bloodObj.SetActive(true);
		eatingSource.Play();
	}	
	
	/// <summary>
	/// Counts mission progress only in mission mode. The object name is normalized to the word the
	/// mission text uses, then matched as a substring of the mission info. Like Hit, the first
	/// matching branch wins, so "Car1A"/"Car1B" sit above "Car" and "Metal_Fance1" above "Metal".
	/// </summary>
	public void IncreaseAchievementCount(GameObject obj, int score)
	{
		if(!Controller.SharedController())
		{
			return;
		}
		
		if(Controller.SharedController().isMissions)
		{
			string missionInfo = Controller.SharedController().GetMissionInfo();
			string objName = obj.name;
			
			
			if(objName.Contains("Metal_Fance1") || objName.Contains("Metal_Fence2"))
			{
				objName = "Metal Fence";
			}			
			else if(objName.Contains("Box1"))
			{
				objName = "Box";
			}
			else if(objName.Contains("RHINO"))
			{
				objName = "Rhino";
			}
			else if(objName.Contains("Trex"))
			{
				objName = "T Rex";
			}
			else if(objName.Contains("Zombie"))
			{
				objName = "Zombies";
			}
			else if(objName.Contains("WateringCan"))
			{
				objName = "Watering Can";
			}
			else if(objName.Contains("Chicken"))
			{
				objName = "Chicken";
			}
			else if(objName.Contains("Tiger"))
			{
				objName = "Tiger";
			}
			else if(objName.Contains("LION"))
			{
				objName = "Lion";
			}
			else if(objName.Contains("Raptor"))
			{
				objName = "Raptor";
			}	
			else if(objName.Contains("Can"))
			{
				objName = "Can";
			}
			else if(objName.Contains("Metal"))
			{
				objName = "Metal";
			}
			else if(objName.Contains("Table"))
			{
				objName = "Table";
			}
			else if(objName.Contains("Fence") || objName.Contains("fence"))
			{
				objName = "Fence";
			}
			else if(objName.Contains("BusStop"))
			{
				objName = "Bus Stop";
			}
			else if(objName.Contains("Sign"))
			{
				objName = "Sign";
			}
			else if(objName.Contains("Box"))
			{
				objName = "Box";
			}
			else if(objName.Contains("Bench"))
			{
				objName = "Bench";
			}	
			else if(objName.Contains("Car1A") || objName.Contains("Car1B"))
			{
				objName = "Truck";
			}	
			else if(objName.Contains("Car7A"))
			{
				objName = "Tractor";
			}	
			else if(objName.Contains("Car"))
			{
				objName = "Car";
			}				
			else if(objName.Contains("football"))
			{
				objName = "Football";
			}
			else if(objName.Contains("Grill"))
			{
				objName = "Grill";
			}	
			else if(objName.Contains("Hydrant"))
			{
				objName = "Hydrant";
			}		
			else if(objName.Contains("Ball"))
			{
				objName = "Ball";
			}
			else if(objName.Contains("ELEPHANT"))
			{
				objName = "Elephant";
			}	
			else if(objName.Contains("Wall") || objName.Contains("wall"))
			{
				objName = "Wall";
			}
			else if(objName.Contains("Gas_Tank"))
			{
				objName = "Gas";
			}
			else if(objName.Contains("Marine"))
			{
				objName = "Marine";
			}
			else if(objName.Contains("Male") || objName.Contains("male") || objName.Contains("Marine"))
			{
				objName = "People";
			}
			else if((objName.Contains("Tree") || objName.Contains("tree")) && !objName.Contains("Streetlight"))
			{
				objName = "Tree";
			}
			else if(objName.Contains("Container") || objName.Contains("container"))
			{
				objName = "Container";
			}
			else if(objName.Contains("Streetlight"))
			{
				objName = "Street";
			}
			else if(objName.Contains("Trash") || objName.Contains("trash"))
			{
				objName = "Trash";
			}
			else if(objName.Contains("barrel") || objName.Contains("Barrel"))
			{
				objName = "Barrel";
			}
			else if(objName.Contains("Carrot") || objName.Contains("carrot"))
			{
				objName = "Carrot";
			}
			else if(objName.Contains("Helicopter"))
			{
				objName = "Helicopter";
			}
			else if(objName.Contains("Horse"))
			{
				objName = "Horse";
			}
			else if(objName.Contains("Pack"))
			{
				objName = "Pack";
			}
			else if(objName.Contains("Plane") || objName.Contains("plane"))
			{
				objName = "plane";
			}
			else if(objName.Contains("Train"))
			{
				objName = "Train";
			}
			else if(objName.Contains("Umbrella") || objName.Contains("Unmbrella"))
			{
				objName = "Umbrella";
			}
			else if(objName.Contains("Powrbox"))
			{
				objName = "Powerbox";
			}
			else if(objName.Contains("Trash"))
			{
				objName = "Trash";
			}
			else if(objName.Contains("T-72"))
			{
				objName = "Tank";
			}
			else if(objName.Contains("IceCreamBox"))
			{
				objName = "Ice Cream Box";
			}	
			else if(objName.Contains("Huey"))
			{
				objName = "Helicopter";
			}
			else if(objName.Contains("Praying Mantis") || objName.Contains("Recluse Spider") ||
				objName.Contains("Scorpion") || objName.Contains("Ant"))
			{
				// In GamePlayScene2 every insect counts as "Insect". In other scenes each insect
				// keeps its own mission word.
				if(Application.loadedLevelName.Equals("GamePlayScene2"))
				{
					objName = "Insect";
				}
				else if(objName.Contains("Ant"))
				{
					objName = "Ant";
				}
				else if(objName.Contains("Praying Mantis"))
				{
					objName = "Praying Mantis";
				}
				else if(objName.Contains("Recluse Spider"))
				{
					objName = "Spider";
				}
				else if(objName.Contains("Scorpion"))
				{
					objName = "Scorpion";
				}
			}
			else if(objName.Contains("Chair") || objName.Contains("chair"))
			{
				objName = "Chair";
			}
			else if(objName.Contains("Crate") || objName.Contains("crate"))
			{
				objName = "Crate";
			}
			else if(objName.Contains("banana") || objName.Contains("Banana"))
			{
				objName = "Banana";
			}
			
			// Debug log of the match inputs, written on every mission-mode hit.
			print("firstB= " + missionInfo.Contains(objName) + " second= " + missionInfo.Contains("Any ") 
				+ " objName= " + objName + "  info= " + missionInfo + " tag= " + obj.tag);
			
			// A hit counts if the mission text contains the normalized name, "Any " or "Points".
			// Objects already on layer 15 are skipped unless the mission contains "Points".
			if((missionInfo.Contains(objName) || missionInfo.Contains("Any ") || missionInfo.Contains("Points")) &&
				!(obj.layer == 15 && !missionInfo.Contains("Points")))
			{			
				if(missionInfo.Contains("Points"))
				{
					// Points missions add the hit's score, and other missions add 1. For example,
					// with a mission count of 10 and achCount 8, a score-10 hit gives 18, which is
					// clamped below to 10 and shown as "10/10".
					achCount += score;
					GameController.SharedController().UpdateMissionCount(score);
				}
				else
				{					
					achCount++;
					GameController.SharedController().UpdateMissionCount(1);
				}
				// Moving the object to layer 15 keeps it from counting again in non-Points
				// missions.
				obj.layer = 15;
				if(achCount > Controller.SharedController().GetMissionCount())
				{
					achCount = Controller.SharedController().GetMissionCount();
				}
				coinLabel.text = achCount + "/" + Controller.SharedController().GetMissionCount();
				print("achCount= " + achCount + " name= " + objName);
				float missionCount = Controller.SharedController().GetMissionCount();
				// Reaching the target ends the mission. Fireworks play at most once per instance,
				// because Awake resets the flag.
				if(achCount >= missionCount)
				{
					GameController.SharedController().EndMissions(false);							
					if(fireworks && !isFireworksPlayed && !fireworks.activeSelf)
					{
						isFireworksPlayed = true;
						fireworks.SetActive(true);
						StartCoroutine(HideEffect(4f, fireworks));			
					}
				}	
			}			
		}		
	}	
	
	/// <summary>
	/// Shared helper that deactivates an effect after the delay, used for pooled effects and
	/// fireworks.
	/// </summary>
	IEnumerator HideEffect(float delay, GameObject effect)
	{
		yield return new WaitForSeconds(delay);	
		effect.SetActive(false);
	}

	/// <summary>
	/// Public entry that uses the longer variant: the descent starts 0.8 s after takeoff.
	/// </summary>
	public void Jump()
	{
		Jump(7);
	}
	
	/// <summary>
	/// Tackle. It stops the body, enters Throw, plays clip 12 and counts the tackle. For the listed
	/// environment and mission pairs, the mission ends one second after the tackle count equals the
	/// mission count. BecomeIdleAgain2 brings the state back out of Throw once the clip has
	/// finished.
	/// </summary>
	public void Jump2()
	{					
		if(state != GoatState.kGoatStateJumpingUp && state != GoatState.kGoatStateDeath &&
			state != GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateThrow 
			&& state != GoatState.kGoatStateRest)
		{
			rigidbody.velocity = Vector3.zero;
			state = GoatState.kGoatStateThrow;
			float animLength = PlayAnimation(12);
			tackleCount++;
			
			ShowSmokePuff(false);
			
			if(Controller.SharedController())
			{
				if(Controller.SharedController().isMissions)
				{
					int missionNumber = Controller.SharedController().missionNumber;
					int envNumber = Controller.SharedController().envNumber;	
					if((envNumber == 2 && missionNumber == 3) || 
						(envNumber == 2 && missionNumber == 6)||
						(envNumber == 4 && missionNumber == 3)||
						(envNumber == 4 && missionNumber == 8)||
						(envNumber == 6 && missionNumber == 3))
					{
						if(Controller.SharedController().GetMissionCount() == tackleCount)
						{
							StartCoroutine(EndMissions());
						}
					}
				}
			}						
			
			StopCoroutine("BecomeIdleAgain2");
			StartCoroutine(BecomeIdleAgain2(animLength));				
		}
	}
	
	IEnumerator EndMissions()
	{
		yield return new WaitForSeconds(1f);
		GameController.SharedController().EndMissions(false);
	}
	
	/// <summary>
	/// Refuses while already jumping, dead, throwing or resting. It only changes state and
	/// schedules timers: FixedUpdate pushes up until JumpDown, then pulls down until terrain is
	/// hit.
	/// </summary>
	void Jump(int animNumber)
	{
		if(state != GoatState.kGoatStateJumpingUp && state != GoatState.kGoatStateDeath && 
			state != GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateThrow 
			&& state != GoatState.kGoatStateRest)
		{
			state = GoatState.kGoatStateJumpingUp;		
			
			// Base timing in seconds. The clip returns to normal at 1.6 s, and the descent starts
			// at 0.8 s for 7 or 0.4 s for 10.
			float t = 1.6f;
			
			ShowSmokePuff(false);
			
			SoundManager.SharedController().PlayGoatJumpSound();			
			
			StartCoroutine(ChangeToNormalAnim(t * 1));
						
			
			if(animNumber == 7)
			{
				StartCoroutine(JumpDown(t * 0.5f));	
			}
			else if(animNumber == 10)
			{
				StartCoroutine(JumpDown(t * 0.25f));	
			}
		}
	}
	
	/// <summary>
	/// After a jump, restores the run clip if still running, or otherwise the idle clip, unless a
	/// throw is in progress.
	/// </summary>
	IEnumerator ChangeToNormalAnim(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		if(state == GoatState.kGoatStateRunning)
		{	
			ShowSmokePuff(true);
			PlayAnimation(2);						
		}
		else if(state != GoatState.kGoatStateThrow)
		{
			ShowSmokePuff(false);
			PlayAnimation(1);
		}
	}
	
	/// <summary>
	/// Switches only if still going up, so a state set by something else meanwhile is not
	/// overwritten.
	/// </summary>
	IEnumerator JumpDown(float delay)
	{
		yield return new WaitForSeconds(delay);
		if(state == GoatState.kGoatStateJumpingUp)
		{
			state = GoatState.kGoatStateJumpingDown;
		}
	}
	
	/// <summary>
	/// Starts a 1.5 s upward explosion phase with clip 5. ExplodeDown then switches to the falling
	/// phase, which OnCollisionEnter ends on terrain.
	/// </summary>
	public void Explode()
	{				
		if(state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateExploding 
			&& state != GoatState.kGoatStateExplodingDown )
		{
			state = GoatState.kGoatStateExploding;
			
			PlayAnimation(5);	
					
			StartCoroutine(ExplodeDown(1.5f));			
		}
	}
	
	IEnumerator ExplodeDown(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		if(state == GoatState.kGoatStateExploding)
		{
			state = GoatState.kGoatStateExplodingDown;
		}
	}
	
	/// <summary>
	/// Fills the name list used by PlayAnimation. It must run after SetupDino has created the
	/// model.
	/// </summary>
	private void GetAllAnimations()
	{
		foreach (AnimationState state in model.animation)
		{
	       animations.Add(state.name);
	    }
	}
  
	/// <summary>
	/// Stops the body, enters Throw and plays clip 10. At 42% of the clip length the bomb is
	/// created (a 2 s clip gives 0.84 s), and at the full length BecomeIdleAgain2 leaves Throw.
	/// </summary>
	public void Throw()
	{					
		if(state != GoatState.kGoatStateJumpingUp && state != GoatState.kGoatStateDeath &&
			state != GoatState.kGoatStateJumpingDown && state != GoatState.kGoatStateThrow )
		{
			rigidbody.velocity = Vector3.zero;
			state = GoatState.kGoatStateThrow;
			float animLength = PlayAnimation(10);		
			
			StopCoroutine("BecomeIdleAgain2");
			
			
			StartCoroutine(BecomeIdleAgain2(animLength));	
			StartCoroutine(HideFootball(animLength * 0.42f));	
			
			StartCoroutine(CreateBomb(animLength * 0.42f));
			
			ShowSmokePuff(false);			
		}
	}
	
	IEnumerator CreateBomb(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		GameController.SharedController().InitalizeBomb();
	}
	
	IEnumerator HideFootball(float delay)
	{
		yield return new WaitForSeconds(delay);
	}
  
	/// <summary>
	/// Stops every clip on the model, plays the indexed one and returns its length, which callers
	/// use as a coroutine delay. An index past the model's clip count throws.
	/// </summary>
	public float PlayAnimation(int index) {
		model.animation.Stop();
		model.animation.Play(animations[index]);
		return model.animation.GetClip(animations[index]).length;
	}
  
	/// <summary>
	/// Recovery timer. If no explosion, death or throw is active it sets Idle, and with on-screen
	/// controls active it calls Run with a zero vector, which switches to Running with no motion.
	/// </summary>
	IEnumerator GetBackToNormal(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		if(state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown && 
			state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateDying && state != GoatState.kGoatStateThrow)
		{
			state = GoatState.kGoatStateIdle;
			
			if(GameController.SharedController().isUsingControls)
			{
				Run(Vector2.zero);
			}
			else if(state != GoatState.kGoatStateThrow)
			{			
				BecomeIdle();
			}
		}		
	}
	
	/// <summary>
	/// After an explosion landing, hands back to BecomeIdle unless a throw has begun. BecomeIdle
	/// still applies its own guard against Death.
	/// </summary>
	IEnumerator GetBackExplodeNormal(float delay)
	{
		yield return new WaitForSeconds(delay);	
		if(state != GoatState.kGoatStateThrow)
		{
			BecomeIdle();
		}
	}
	
	/// <summary>
	/// Sets the wrap mode on the whole Animation component: Loop repeats the clip, and ClampForever
	/// holds its last frame.
	/// </summary>
	private void MakeAnimationLoopable(bool loopable)
	{
		if(loopable)
		{
			model.animation.wrapMode = WrapMode.Loop;
		}
		else
		{
			model.animation.wrapMode = WrapMode.ClampForever;
		}
	}
	
	
	/// <summary>
	/// Casts a ray downward of length distToGround only on every third call and returns the cached
	/// result in between, so the value can lag by up to two physics steps.
	/// </summary>
	private bool IsGrounded()
    {	
		rayCastCount++;
		if(rayCastCount % 3 == 0)
		{
			RaycastHit hit;		
			
			// Inverted single-layer masks ANDed together give a mask that hits everything except
			// layers 9 and 16.
			LayerMask pelletLayerMask1 = 1 << 9;
			pelletLayerMask1 = ~pelletLayerMask1;
			
			LayerMask pelletLayerMask2 = 1 << 16;
			pelletLayerMask2 = ~pelletLayerMask2;
			// The ray starts 0.2 above the pivot so it does not begin inside the ground. From
			// level 50 it starts at the pivot itself.
			float yPos = this.transform.position.y + 0.2f;
			
			if(Controller.SharedController())
			{
				if(Controller.SharedController().GetLevel() >= 50)
				{
					yPos = this.transform.position.y;
				}
			}
			
			lastRaycastValue = Physics.Raycast(new Vector3(this.transform.position.x, yPos, this.transform.position.z), 
								-Vector3.up, out hit, distToGround , pelletLayerMask1 & pelletLayerMask2);	
		}		
	
		return lastRaycastValue;
    }
	
	/// <summary>
	/// Editor-only red ray, one unit long, drawn downward from a point one unit ahead along world
	/// z.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		float yPos = this.transform.position.y;

		Gizmos.DrawRay(new Vector3(this.transform.position.x, yPos, this.transform.position.z + 1f),-Vector3.up);
	}
	
	/// <summary>
	/// Casts a ray down up to 10 units and turns the body toward the surface normal. It keeps the
	/// current z angle and moves 5 × deltaTime of the way per frame (10% per frame at 0.02 s).
	/// </summary>
	private void RotateOnSlope()
	{
		RaycastHit hit;
		Ray ray = new Ray(new Vector3(transform.position.x, transform.position.y + 0.2f, transform.position.z), -Vector3.up);
		if (Physics.Raycast(ray, out hit, 10.0f))
		{
			Quaternion targetRotation = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;   
    		targetRotation.eulerAngles = new Vector3(targetRotation.eulerAngles.x, targetRotation.eulerAngles.y, transform.eulerAngles.z);
    		transform.rotation  = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 5.0f);
       }		
	}
	
	/// <summary>
	/// Moves the capsule center to the land height: 3.2, or 2.8 in scenes 2, 3, 5 and 6, lowered by
	/// 0.3 from level 50. For example, scene 2 at level 50 gives 2.5.
	/// </summary>
	void SetOnSand()
	{		
		float centerY = 3.2f;
		
		if(Application.loadedLevelName.Equals("GamePlayScene2") || Application.loadedLevelName.Equals("GamePlayScene3")
			|| Application.loadedLevelName.Equals("GamePlayScene5") || Application.loadedLevelName.Equals("GamePlayScene6"))
		{
			centerY = 2.8f;
		}
		
		if(Controller.SharedController())
		{
			if(Controller.SharedController().GetLevel() >= 50)
			{
				centerY -= 0.3f;
			}
		}
		
		// Writes the center only when it differs, so repeated calls leave the collider untouched.
		if(capsuleCollider.center.y != centerY)
		{
			capsuleCollider.center = new Vector3(capsuleCollider.center.x, centerY, capsuleCollider.center.z);
		}
		isOnWater = false;
	}
	
	/// <summary>
	/// Water height is 2.3, raised by 0.5 to 2.8 from level 50.
	/// </summary>
	void SetOnWater()
	{
		float centerY = 2.3f;
		
		if(Controller.SharedController())
		{
			if(Controller.SharedController().GetLevel() >= 50)
			{
				centerY += 0.5f;
			}
		}
		
		if(capsuleCollider.center.y != centerY)
		{
			capsuleCollider.center = new Vector3(capsuleCollider.center.x, centerY, capsuleCollider.center.z);
		}
		isOnWater = true;
	}
	
	/// <summary>
	/// Marks the body dead, stops it and plays clip 0, but keeps the current state. hasDied alone
	/// then changes FixedUpdate steering and blocks most animation changes.
	/// </summary>
	public void CreateRagdoll()
	{
		if(state != GoatState.kGoatStateDeath && state != GoatState.kGoatStateExploding 
			&& state != GoatState.kGoatStateExplodingDown && state != GoatState.kGoatStateDying)
		{
			hasDied = true;			
			rigidbody.velocity = Vector3.zero;
			PlayAnimation(0);		
			ShowSmokePuff(false);
		}
	}
	
	/// <summary>
	/// After the delay, switches an active snowstorm off and turns rain on.
	/// </summary>
	public IEnumerator StartRain(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		if(snowStormEffect.activeSelf)
		{
			snowStormEffect.SetActive(false);
		}	
		
		rainEffect.SetActive(true);
	}
	
	/// <summary>
	/// Turns rain off after a fixed 60 seconds.
	/// </summary>
	IEnumerator StopRain()
	{
		yield return new WaitForSeconds(60f);
		
		rainEffect.SetActive(false);
	}
	
	/// <summary>
	/// Shows the snowstorm almost at once, then StartRain replaces it with rain 60 seconds later.
	/// </summary>
	public IEnumerator StartSnow()
	{		
		yield return new WaitForSeconds(0.1f);
		snowStormEffect.SetActive(true);
		StartCoroutine(StartRain(60f));
	}
	
	/// <summary>
	/// Final death state after a delay. Once it is set, Jump and BecomeIdle refuse to change it.
	/// </summary>
	IEnumerator DieComplete(float delay)
	{
		yield return new WaitForSeconds(delay);
		state = GoatState.kGoatStateDeath;		
		hasDied = true;
	}
	
	/// <summary>
	/// Reports a drop since the previous call and updates the stored height every time, so two
	/// calls in a row compare against each other.
	/// </summary>
	private bool IsGoingDown()
	{
		if(transform.position.y < prevYPos)
		{
			prevYPos = transform.position.y;
			return true;
		}
		prevYPos = transform.position.y;
		return false;
	}
	
	/// <summary>
	/// Casts one unit down, hitting layer 13 only. On a PalletTag object below height 5.5 it asks
	/// the pallet to elevate and returns true, which freezes FixedUpdate movement. At 5.5 or above
	/// it stops the pallet and returns false.
	/// </summary>
	bool IsOnPallet()
	{
		RaycastHit hit;				
		int layerMask = 1 << 13;

		if (Physics.Raycast(transform.position, -Vector3.up, out hit, 1, layerMask))
		{			
			if (hit.transform.tag == "PalletTag")
			{				
				onPallet = true;
				if(transform.position.y < 5.5f)
				{
					hit.transform.gameObject.GetComponent<PalletScript>().Elevate();
					return true;
				}
				else
				{
					hit.transform.gameObject.GetComponent<PalletScript>().StopElevate();
					return false;
				}								
			}
			else
			{				
				onPallet = false;
				return false;
			}		
		}
		else
		{			
			onPallet = false;
			return false;
		}		
	}
	
	/// <summary>
	/// One-shot warning sound. A second call restarts it from the beginning.
	/// </summary>
	public void PlayLowEnergyClip()
	{
		lowEnergySource.Play();
	}
}
