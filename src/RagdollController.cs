/*
 * Sets up and drives one ragdoll. Start applies the material and creates blood and block particle
 * systems, handing them to each Limb. It also sets mass and drag on every rigidbody under the
 * parent, finds the head, hip and upper arms by name, and tunes hinge springs. Update floats the
 * head until the game starts and drains DamageTimeCounter; AIPlayer and Limb act on it through
 * ApplyControl and TakeDamage.
 */
using UnityEngine;

public class RagdollController : MonoBehaviour {

	public Transform BloodParticlePrefab;
	public Transform BlockParticlePrefab;
	
	public ParticleSystem bloodParticleSystem;
	public ParticleSystem blockParticleSystem;
	
	public Transform blobShadow;
	
	public AudioClip[] hardOnSoftSounds, hardOnHardSounds;
	
	TouchManager touchManager;
	
	AIPlayer aiPlayer;

	public int playerID;
		
	public Rigidbody head;
	public Rigidbody hip;

	public int ComboCount;
	public bool CanGetHurt;
	public float controllerForce = 800;
	
	public Color BoxModelColor;
	public string CharacterName;
	public bool EnableJointSprings;
	public float JointSpringForce, JointSpringDamp;
	
	public float LinearDrag = 0.33f;
	public float Mass = 10.0f;
	public float HeadMass;
	public float StrikeForce = 3000.0f;
	public float Health = 10.0f;
	
	public Material[] materials;
	public int MaterialIndex;

	public float RandomArmMovementForce;
	Rigidbody leftArm;
	Rigidbody rightArm;
	
	Rigidbody[] bodies;
	SkinnedMeshRenderer mainRenderer;
	MeshFilter meshFilter;
	
	public float ZPlaneForceMultiplier = 1.0f;

	public bool enableTrails;

	SkinnedMeshRenderer[] skinnedRenderers;

	public float DamageTimeLimit = 0.5f;
	/// <summary>
	/// Set by Limb on the attacker after each damaging hit; while it is above zero, this ragdoll's
	/// hits deal no damage.
	/// </summary>
	public float DamageTimeCounter{ get; set; }

	public float StartFloatForce = 95.0f;

	public bool GameStarted { get; set; }

	void Start () {
		mainRenderer = transform.parent.GetComponentInChildren<SkinnedMeshRenderer>( ); 
		skinnedRenderers = transform.parent.GetComponentsInChildren<SkinnedMeshRenderer>( );
		foreach (SkinnedMeshRenderer s in skinnedRenderers) {
			s.sharedMaterial = materials[MaterialIndex];
		}
		
		CanGetHurt = true;
		
		touchManager = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TouchManager>();

		bodies = transform.parent.GetComponentsInChildren<Rigidbody>();
		Transform blood = (Transform)Instantiate(BloodParticlePrefab);
		blood.parent = transform;		
		blood.localPosition = Vector3.zero;
		bloodParticleSystem = blood.GetComponent<ParticleSystem>( );
		Transform blockP = (Transform)Instantiate(BlockParticlePrefab);
		blockP.parent = transform;
		blockP.localPosition = Vector3.zero;
		blockParticleSystem = blockP.GetComponent<ParticleSystem>( );
		aiPlayer = GetComponent<AIPlayer>();
		foreach (Rigidbody body in bodies) {
			// AI colliders go on the Ignore Raycast layer so that AIPlayer's flee rays pass
			// through its own body.
			if (aiPlayer.AIEnabled) {
				if (null != body.collider)
					body.collider.gameObject.layer = LayerMask.NameToLayer( "Ignore Raycast" );
				Logger.Log(body.collider);
			}
			// Mass, and HeadMass below, are floored at 0.1.
			Mass = Mathf.Clamp (Mass, 0.1f, float.MaxValue);
			body.drag = LinearDrag;
			body.mass = Mass;
			if (body.gameObject.name.ToLower()=="left upper arm") {
				leftArm = body;
			} 
			if (body.gameObject.name.ToLower()=="right upper arm") {
				rightArm = body;
			}
			if (body.gameObject.name.ToLower()=="head"){
				HeadMass = Mathf.Clamp (HeadMass, 0.1f, float.MaxValue);
				body.mass = HeadMass;
				head = body;


				Camera.main.GetComponent<CameraController>().Transforms.Add(body.transform);
			}
			if (body.gameObject.name.ToLower()=="hip") {
				hip = body;
			}
			Limb limb = body.GetComponent<Limb>();
			if (null != limb) {
				limb.bloodParticleSystem = bloodParticleSystem;
				limb.blockParticleSystem = blockParticleSystem;
			}
				
			TrailRenderer trail = body.GetComponentInChildren<TrailRenderer>();
			if (null != trail && !enableTrails)
				GameObject.Destroy(trail.gameObject);
		}
		// Springs are set only on joints that do not already use one, and those joints then follow
		// EnableJointSprings.
		HingeJoint[] joints = GetComponentsInChildren<HingeJoint>();

		foreach (HingeJoint j in joints) {
			if (!j.useSpring) {
				j.useSpring = EnableJointSprings;
				
				JointSpring spring = j.spring;
				spring.spring = JointSpringForce;
				spring.damper = JointSpringDamp;
				j.spring = spring;
			}
			// Each joint's capsule is kept from colliding with its connected body's capsule.
			var ja = j.GetComponent<CapsuleCollider>();
			var jb = j.connectedBody.GetComponent<CapsuleCollider>();
			Physics.IgnoreCollision(ja, jb);
			
		}
	}

	// Update is called once per frame
	void Update () {
		// Reapplied every frame so that MaterialIndex changes show on the main renderer.
		mainRenderer.sharedMaterial = materials[MaterialIndex];
		if (GameStarted) {
			 
		} else { //Game not started yet: floating in the air
			// Scaling by deltaTime × 50 gives StartFloatForce per frame at 50 fps.
			head.AddForce(new Vector3(0, StartFloatForce, 0) * Time.deltaTime * 50);
		}
		DamageTimeCounter = Mathf.Clamp(DamageTimeCounter - Time.deltaTime, 0, float.MaxValue);
	}
	
	public void ApplyControl(Vector3 direction){
		if (GameStarted && Time.timeScale > 0 && Health > 0) {
			// Normalizing makes the force independent of the direction's length: 800 per frame at
			// 50 fps with defaults, and no force for a zero vector.
			head.AddForce(direction.normalized*controllerForce * Time.deltaTime * 50);
		}
	}
	
	public void TakeDamage(float amount) {
		if (CanGetHurt) {
			// Each accepted hit costs 0.1 to 0.3, so the default Health of 10 lasts between 34 and
			// about 100 hits.
			Health-=Mathf.Clamp(amount, 0.1f, 0.3f);
			ComboCount = 0;
		}
	}
}
