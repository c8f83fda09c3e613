/*
 * Steers its own ragdoll as a state machine. Whenever Update's timer lets control fire,
 * solveDirection picks a direction for the current AIState, and RagdollController.ApplyControl
 * pushes the head that way. States change through setNewTask when currentTaskTime passes a giveUp
 * time or when the head-to-head distance crosses a threshold. setNewTask restarts the task clock,
 * rerolls careForHead and may divert to Suicidal. Once the enemy's Health reaches zero, it holds a
 * victory pose.
 */
using UnityEngine;

public class AIPlayer : MonoBehaviour {
	public bool AIEnabled;
	RagdollController ragDoll;
	public RagdollController enemy;

    public bool careForHead;
    
    public float ControlForce = 8.0f;
	public float Randomness = 8.0f;
	public float ControlInterpolation = 0.095f;
    public float carefulness = 0.1f;

    public WeaponType primaryWeapon;
    public float legAttackThreshold = 0.9f;
    public float armAttackGain = 4f;

    public float SpinVsWeapons = 0.5f;
	/// <summary>
	/// Head distance that ends Approach and arms the Suicidal angle check; approachInterval is
	/// largest at this distance.
	/// </summary>
	public float AttackActivation = 12.0f;
	public float FleeActivation = 4.0f;
	public float ApproachActivation = 15.0f;
	public float ApproachMaxValue = 30.0f;
	public float ApproachAdvantage = 1.0f;
	public float SuicidalChangeOnStateChange = 0.1f;
    public float giveUpSpinningTime = 1.5f;
    public float giveUpFleeingTime = 1f;
    public float giveUpIdleTime = 1.5f;
    public float giveUpSuicidalTime = 1f;
    public float giveUpOribitingTime = 1f;

    public float careForHeadProduct = 0.7f;

    public float controllerSpeed = 0.035f;
	public float controllerLength = 0.1f;
	/// <summary>
	/// Outside Approach, control fires on every frame from zero down to -controllerLength and the
	/// timer is then reset to controllerSpeed, so with defaults there is about 0.1 s of pushing
	/// followed by about 0.035 s of rest.
	/// </summary>
	float controllerTime = 0.0f;

	public float VictoryPoseControlSpeed = 2.15f;
	public float VictoryPoseForce = 8000.0f;

    Vector3 randomDirection;

    /// <summary>
    /// Seconds since the last setNewTask; the distance switch from Flee to Approach sets aiState
    /// directly and leaves this clock running.
    /// </summary>
    float currentTaskTime = 0f;
    float approachInterval;
	public enum AIState { Approach, Flee, Spin, GoRandomly, Idle , Suicidal, Attack, Orbit, Train};
    bool OrbitingDirectionCW = false;
    Vector3 currentControlForce;
    public enum WeaponType { Legs, Arms };

	public AIState aiState = AIPlayer.AIState.Spin;
    
    Vector2 fleeDirection;
    /// <summary>
    /// Drained only on frames when control fires, since solveDirection runs only then.
    /// </summary>
    float fleeCheck = 0f;

	void Start () {
        ragDoll = GetComponent<RagdollController>();
        solveEnemy();
    }
    /// <summary>
    /// Takes the first Ragdoll-tagged object with another playerID, so ragDoll must be set first;
    /// with no match, enemy is left as it was.
    /// </summary>
    void solveEnemy() {
        GameObject[] foundEnemys = GameObject.FindGameObjectsWithTag("Ragdoll");
        foreach (GameObject g in foundEnemys) {
            if (g.GetComponent<RagdollController>().playerID != ragDoll.playerID)
            {
                enemy = g.GetComponent<RagdollController>();
                Logger.Log("Own player id is " + ragDoll.playerID);
                Logger.Log("Enemy player id is " + enemy.playerID);
                break;
            }
        }
    }
	// Update is called once per frame
	void Update () {
        
        if (AIEnabled) {
            if (null == enemy) solveEnemy();
            if (null == enemy) return;
		controllerTime -= Time.deltaTime;
            currentTaskTime += Time.deltaTime;
            // && binds tighter than ||, so Approach has its own interval test and every other
            // state waits for the timer to reach zero.
            if (aiState ==  AIState.Approach && controllerTime < approachInterval || controllerTime <= 0 && aiState != AIState.Approach) {
                if (aiState != AIState.Approach && controllerTime < -controllerLength) controllerTime = controllerSpeed;
                if (aiState == AIState.Approach) {
                    float distance = Vector3.Distance(ragDoll.head.position, enemy.head.position);
                    float approachFraction = (distance-AttackActivation) / (ApproachMaxValue - AttackActivation);
                    // Mathf.Lerp clamps its factor: at distance 21 with defaults the fraction is
                    // 0.5 and the interval 0.0175 s; beyond ApproachMaxValue the interval is 0, so
                    // pushes come on every frame.
                    approachInterval = Mathf.Lerp(controllerSpeed, 0, approachFraction);
                    controllerTime += approachInterval;
                        
                }
				ragDoll.ApplyControl (solveDirection ());

            }
        }
	}

    /// <summary>
    /// The GoRandomly direction is rolled before the Suicidal override, so it may be set even when
    /// Suicidal wins.
    /// </summary>
    void setNewTask(AIState state) {
        currentTaskTime = 0f;
        careForHead = Random.Range(0f, 1f) < carefulness;
        if (state == AIState.GoRandomly) {
            randomDirection = Random.onUnitSphere * 0.5f + Vector3.up * 0.4f;
        }
        if (SuicidalChangeOnStateChange > Random.value) {
            state = AIState.Suicidal;
        }
        aiState = state;
    }

	/// <summary>
	/// ApplyControl normalizes the result, so only its direction matters and Vector3.zero means no
	/// push.
	/// </summary>
	Vector3 solveDirection () {
		if (enemy.Health > 0.0f) {
            Vector3 difference = Vector3.zero;
			if (ragDoll.head != null && enemy.head != null) {
				difference = enemy.head.transform.position - ragDoll.head.transform.position;
			}
			else {
				return Vector3.zero;
			}

			if (aiState == AIState.Approach) {
                if (difference.magnitude < AttackActivation)
                {
                    setNewTask(AIState.Spin);
                }
                // The switch to Spin shows on the next call; this call still aims
                // ApproachAdvantage above the enemy head.
                return difference + Vector3.up * ApproachAdvantage;
			}
			if (aiState == AIState.Flee) {
                if (currentTaskTime > giveUpFleeingTime) {
                    setNewTask(AIState.Approach);
                }
                // Recalculate direction every 0.3 seconds.
                fleeCheck -= Time.deltaTime;
                if (fleeCheck <= 0f) {
                    fleeCheck += 0.3f;
                    fleeDirection = Vector2.zero;
                    RaycastHit hit;
                    
                    // The mask skips the Ignore Raycast layer, where RagdollController puts an AI
                    // ragdoll's colliders, so these rays pass through the AI's own body.
                    Physics.Raycast(ragDoll.hip.position, Vector3.up, out hit, Mathf.Infinity, ~(1 << LayerMask.NameToLayer("Ignore Raycast")));

                    fleeDirection += Vector2.up * hit.distance;

                    Physics.Raycast(ragDoll.hip.position, -Vector3.up, out hit, Mathf.Infinity, ~(1 << LayerMask.NameToLayer("Ignore Raycast")));

                    fleeDirection -= Vector2.up * hit.distance;

                    Physics.Raycast(ragDoll.hip.position, Vector3.right, out hit, Mathf.Infinity, ~(1 << LayerMask.NameToLayer("Ignore Raycast")));

                    fleeDirection += Vector2.right * hit.distance;

                    Physics.Raycast(ragDoll.hip.position, -Vector3.right, out hit, Mathf.Infinity, ~(1 << LayerMask.NameToLayer("Ignore Raycast")));

                    // The sum points to the roomier side: up 4, down 1, right 2 and left 6 give
                    // (-4, 3), normalized to (-0.8, 0.6).
                    fleeDirection -= Vector2.right * hit.distance;
                    Logger.Log("fleeDir: " + fleeDirection);
                }

                if (difference.magnitude > ApproachActivation) {
                    aiState = AIState.Approach;
                }
                return fleeDirection.normalized;
			}	
			if (aiState == AIState.Spin) {
                // This timeout and the distance check below can both fire in one call; the later
                // setNewTask wins.
                if (currentTaskTime > giveUpSpinningTime)
                {
                    setNewTask(AIState.Flee);
                }
                Transform hip = transform.parent.Find("hip");
                if (null != hip) {
                    Vector3 diff = (hip.position-ragDoll.head.transform.position);
                    if (difference.magnitude > ApproachActivation)
                    {
                        setNewTask(AIState.Approach);
                    }
                    // Turns the head-to-hip vector by 90 degrees in the XY plane: with the hip
                    // straight below, and our head above and left of the enemy's, the result is
                    // (-1,0,0).
                    Vector3 normal = ragDoll.head.position.y > enemy.head.position.y ? new Vector3(diff.y,-diff.x,0) : new Vector3(-diff.y,diff.x,0);
                    normal = ragDoll.head.position.x > enemy.head.position.x ? -normal : normal;
                    return normal;
                }
                else {
                    Logger.Log("Error t is null");
                    return Vector3.zero;
                }
			}

			if (aiState == AIState.GoRandomly) {
				if (currentTaskTime > giveUpFleeingTime) {
                    setNewTask(AIState.Idle);
				}
				return randomDirection;
			}

            if (aiState == AIState.Idle) {
                if (currentTaskTime > giveUpIdleTime)
                {
                    setNewTask(AIState.Approach);
                }
                return Vector3.zero;
            }

            if (aiState == AIState.Suicidal) {
                if (difference.magnitude < AttackActivation) {
                    Transform hip = enemy.transform.parent.Find("hip");
                    Vector3 myArm = ragDoll.head.position - hip.position;
                    Vector3 enemyArm = enemy.head.position - hip.position;
                    // With 0.7, a dot below -0.7 means our head lies more than about 134 degrees
                    // around the enemy hip from the enemy's head; only a careForHead task flees
                    // then.
                    if (Vector3.Dot (myArm.normalized, enemyArm.normalized) < -careForHeadProduct && careForHead) {
                        setNewTask (AIState.Flee);
                    }
                }

                if (currentTaskTime > giveUpSuicidalTime) {
                    setNewTask(AIState.Flee);
                }
                return difference;
            }

            if (aiState == AIState.Attack) {
                if (currentTaskTime > giveUpSpinningTime) {
                    setNewTask(AIState.Flee);
                }
                Transform hip = enemy.transform.parent.Find("hip");
                Vector3 enemyPos = Vector3.Normalize(hip.position - ragDoll.head.position);
                Vector3 personPos = Vector3.Normalize(ragDoll.transform.parent.Find("hip").position - ragDoll.head.position);

                if (primaryWeapon == WeaponType.Legs) {
                    // Takes whichever of enemyPos or its negation opposes personPos and mirrors it
                    // across the plane normal to personPos: personPos (0,-1,0) and enemyPos
                    // (0.6,0.8,0) give (0.6,-0.8,0).
                    return Vector3.Reflect(Vector3.Dot(enemyPos, personPos) < 0 ? enemyPos : -enemyPos, personPos);
                } else if (primaryWeapon == WeaponType.Arms) {
                    return enemy.head.position + Vector3.up * armAttackGain - ragDoll.head.position;
                }
             
            }
            if (aiState == AIState.Orbit) { 
                Transform hip = enemy.transform.parent.Find("hip");
                Vector3 myArm = ragDoll.head.position - hip.position;
                Vector3 enemyArm = enemy.head.position - hip.position;
                // Orbit continues only while the absolute dot is at least careForHeadProduct, with
                // our head roughly in line with the enemy's hip-to-head axis. Otherwise, or on
                // timeout, this call switches to Approach and returns zero.
                if (Mathf.Abs(Vector3.Dot(myArm.normalized, enemyArm.normalized)) < careForHeadProduct || currentTaskTime > giveUpOribitingTime) {
                    setNewTask(AIState.Approach);
                } else {
                    return OrbitingDirectionCW ? new Vector3(myArm.y, -myArm.x, 0) : new Vector3(-myArm.y, myArm.x, 0);
                }
            }

            if (aiState == AIState.Train) {
                // The integer Random.Range yields 0 to 9, so with Randomness 8 the push up happens
                // on one call in ten.
                return Randomness < Random.Range(0, 10) ? Vector3.up : Vector3.zero;
            }
		}
		else { //Victory pose
 			// The victory pose writes the slower pulse and the larger force into the shared
 			// fields, then lifts the head straight up.
 			controllerSpeed = VictoryPoseControlSpeed;
 			ragDoll.controllerForce = VictoryPoseForce;
			return Vector3.up;
		}
        return Vector3.zero;
	}
}
