/*
 * Handles one body part's contacts. When limbs of different players collide, it throws both apart;
 * when two hard parts meet, it also sparks and clears combos. When this part is soft, it applies
 * damage, bleeding and the opponent's combo to its own ragdoll, so each limb only damages its own
 * ragdoll. Start finds the RagdollController up the hierarchy, which supplies the shared particle
 * systems, and Update pulls the part toward z = 0 while alive.
 */
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
public class Limb : MonoBehaviour {
	
	
	/// <summary>
	/// Each Block adds 1/blockExplosionLimit seconds and Update drains the total; sparks need it at
	/// zero, so a limit of 2 allows about two per second.
	/// </summary>
	float blockExplosionTimeLimit;
	public int blockExplosionLimit = 1;
	float blockExplosionTimer;
	float bleedCooldown = 0.15f;

	/// <summary>
	/// Each harmful hit adds 0.25 s; limb hits deal damage only while this timer is zero.
	/// </summary>
	public float bleedTimer;
	
	public bool isBlocking = false;

	public ParticleSystem bloodParticleSystem;
	public ParticleSystem blockParticleSystem;

	
	RagdollController ragDoll;

	Collider limbCollider;

	public Vector3 blockParticlePosition { get; private set; }

	public float Toughness;
	public bool Hard, Soft, ReturnToZ0;

	int playerID;		
	void Reset () {
		gameObject.AddComponent<CapsuleCollider>().direction = 0;
		if (gameObject.name != "hip") {
			HingeJoint limbJoint = gameObject.AddComponent<HingeJoint>();
			limbJoint.connectedBody = transform.parent.rigidbody;
			limbJoint.axis = new Vector3(0, 1, 1);
		}
	}
	void Start () {
		blockExplosionTimeLimit = 1.0f / blockExplosionLimit;
		blockExplosionTimer = 0f;

		bleedTimer = 0f;
		gameObject.AddComponent<AudioSource>();

		Transform t = this.transform;

		// GetComponentInChildren includes the object itself, so this checks each ancestor and its
		// subtree; with none found, playerID stays 0.
		do {
			ragDoll = t.GetComponentInChildren<RagdollController>();
			if (null != ragDoll)
				break;
			t = t.parent;
		} while (null != t);

		if (null != ragDoll)
			playerID = ragDoll.playerID;

		limbCollider = GetComponentInChildren<Collider> ();

		// Makes this collider ignore every other collider under the grandparent, so parts of one
		// rig do not collide with each other.
		if (this.transform.parent.parent != null) {			
			Collider[] colliders = this.transform.parent.parent.GetComponentsInChildren<Collider>();
			for (int i = 0; i < colliders.Length; i++) {
				if (colliders[i] != limbCollider) {
					Physics.IgnoreCollision(limbCollider, colliders[i]);
					Physics.IgnoreCollision(colliders[i], limbCollider);
				}
			}
		}
		this.rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
	}
	
	public void Bleed () {		
		bleedRequested = true;
	}

	public void Block () {

		isBlocking = true;
		blockExplosionTimer += blockExplosionTimeLimit;
		blockParticleSystem.transform.parent = null;
		blockParticleSystem.transform.position = blockParticlePosition;
		blockParticleSystem.Emit (8);
		// GetComponentsInChildren also returns the root system, so the root emits 16 particles and
		// each child 8.
		foreach (ParticleSystem ps in blockParticleSystem.GetComponentsInChildren<ParticleSystem>()) {
			ps.Emit (8);
		}
		// The block system is shared by the ragdoll's limbs; it is detached to emit at the
		// midpoint, then parked on this limb.
		blockParticleSystem.transform.parent = transform;
		blockParticleSystem.transform.localPosition = Vector3.zero;
	}
	
	void Update () {
		blockExplosionTimer = Mathf.Clamp (blockExplosionTimer - Time.deltaTime, 0, float.MaxValue);
		if (bleedTimer > 0)
			bleedTimer-= Time.deltaTime;
		else
			bleedTimer = 0;

		//Softbody physics (pulling to center Z = 0)
		if (ragDoll.Health > 0.0f && ReturnToZ0) {
			Vector3 direction = transform.position - new Vector3(transform.position.x, transform.position.y, 0);
			// The force grows with the z offset: z 0.1, dt 0.02, mass 10 and multiplier 1 give
			// -400 along z.
			rigidbody.AddForce (direction * Time.deltaTime * -20000 * rigidbody.mass * ragDoll.ZPlaneForceMultiplier);
		}
		if (ragDoll.Health <= 0.0f) {
			if (null != this.hingeJoint && this.hingeJoint.useSpring)
				this.hingeJoint.useSpring = false;
			this.rigidbody.constraints = RigidbodyConstraints.None;
		}

	}
	
	void OnCollisionEnter(Collision collision) {
		Limb anotherLimb = collision.gameObject.GetComponent<Limb> ();
		float impactMagn = collision.impactForceSum.magnitude;
		
		if (null != anotherLimb) { //Bodypart
			if (anotherLimb.playerID != playerID) {
				Vector3 blockEffectSpawnPosition = (transform.position + anotherLimb.transform.position) * 0.5f;
				
				float myForceDampening = 1.0f;
				float anotherLimbForceDampening = 1.0f;
					
				bool iAmHittingAnotherLimb = false;
				bool anotherLimbIsHittingMe = false;
			  
				bool playStrikeSound = false;
				
			    // Every branch sets both dampenings to 0.7; the branches differ only in sparks,
			    // sound and which side counts as the hitter.
			    if (Hard && !anotherLimb.Hard) {
					iAmHittingAnotherLimb = true;
					anotherLimbIsHittingMe = false;
					
					myForceDampening = 0.7f;
					anotherLimbForceDampening = 0.7f;
				} else if (!Hard && anotherLimb.Hard) {
					iAmHittingAnotherLimb = false;
					anotherLimbIsHittingMe = true;
					
					anotherLimbForceDampening = 0.7f;		
					myForceDampening = 0.7f;			
					
					playStrikeSound = true;
				} else if (Hard && anotherLimb.Hard) {
					myForceDampening = 0.7f;
					anotherLimbForceDampening = 0.7f;						
				    if (blockExplosionTimer <= 0) {			
						blockParticlePosition = blockEffectSpawnPosition;					
						Block ();
						if (ragDoll.hardOnHardSounds != null) {
							audio.PlayOneShot(ragDoll.hardOnHardSounds[Random.Range(0, ragDoll.hardOnHardSounds.Length)]);								
						}
					}
					ragDoll.ComboCount = 0;
					anotherLimb.ragDoll.ComboCount = 0;
				} else if (!Hard && !anotherLimb.Hard) {
					myForceDampening = 0.7f;
					anotherLimbForceDampening = 0.7f;
					playStrikeSound = true;
					anotherLimb.ragDoll.ComboCount = 0;
					ragDoll.ComboCount = 0;
				}
				Vector3 direction = anotherLimb.transform.position - blockEffectSpawnPosition;
				
				direction.Normalize();
				// Each limb is thrown from the midpoint using the other ragdoll's StrikeForce:
				// 0.01 × 3000 × 0.7 = 21 with defaults.
				anotherLimb.rigidbody.velocity = (0.5f/50.0f) * direction * ragDoll.StrikeForce * anotherLimbForceDampening;	
				direction = transform.position - blockEffectSpawnPosition;
				direction.Normalize();
				rigidbody.velocity = (0.5f/50.0f) * direction * anotherLimb.ragDoll.StrikeForce * myForceDampening;
				
				if (playStrikeSound) {
					if (ragDoll.hardOnSoftSounds.Length > 0)
						audio.PlayOneShot(ragDoll.hardOnSoftSounds[Random.Range(0, ragDoll.hardOnSoftSounds.Length)]);		
				}
				
				if (playStrikeSound) {
				    // Damage needs an impact above Toughness and the attacker's DamageTimeCounter
				    // at zero; each such hit then starts the attacker's cooldown.
				    if (ragDoll.CanGetHurt && impactMagn > Toughness && anotherLimb.ragDoll.DamageTimeCounter <= 0) {
					    if (bleedTimer <= 0) {
						    // TakeDamage clamps the amount to between 0.1 and 0.3: impact 10 with
						    // Toughness 8 gives 0.05, which is raised to 0.1.
						    ragDoll.TakeDamage(0.025f * (impactMagn - Toughness));
						}
					
						bleedTimer+=0.25f;
						Bleed();
						anotherLimb.ragDoll.DamageTimeCounter += anotherLimb.ragDoll.DamageTimeLimit;
						// iAmHittingAnotherLimb is false whenever playStrikeSound is set, so our
						// count resets and only a hard attacker's count grows.
						ragDoll.ComboCount = iAmHittingAnotherLimb ? ragDoll.ComboCount + 1 : 0;
						anotherLimb.ragDoll.ComboCount = anotherLimbIsHittingMe ? anotherLimb.ragDoll.ComboCount + 1 : 0;
						
						if (anotherLimb.ragDoll.ComboCount >= 3)
							GameController.InstantiateComboEffect(blockEffectSpawnPosition, anotherLimb.ragDoll.ComboCount);
						
					}
				}
			}
		} else if (collision.gameObject.tag == "LevelObject" &&
				Soft &&
				ragDoll.CanGetHurt && impactMagn > Toughness) {
			// Hits on level objects skip the bleedTimer gate and the blood effect, and deal twice
			// the limb-hit rate.
			bleedTimer+=0.25f;
			ragDoll.TakeDamage (0.05f*(impactMagn-Toughness));
			ragDoll.ComboCount = 0;
		} 
	}
	bool bleedRequested = false;
	void FixedUpdate() {

		// Bleed only sets the flag, so the shared blood system emits here at most once per physics
		// step.
		if (bleedRequested) {
			bloodParticleSystem.transform.position = transform.position;
			bloodParticleSystem.Emit(8);
			foreach (ParticleSystem ps in bloodParticleSystem.GetComponentsInChildren<ParticleSystem>()) {
				ps.Emit (8);
			}
			bleedRequested = false;
		}
	}
}
