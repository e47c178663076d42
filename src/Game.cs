using System.Collections;
using UnityEngine;

/// <summary>
/// Drives one sandbox scene: the ragdoll jump control of Game_LM, flip and air-time counting, and
/// no win or lose. The jump ends on landing or through EndJump, and its score is added to the
/// coins. Exposes itself through the static main.
/// </summary>
public class Game : MonoBehaviour {
	public Rigidbody2D stickmanRoot;
	public SpringJoint2D[] jumpJoints;
	public SpringJoint2D[] groupJoints;
	public SpringJoint2D[] stretchJoints;
	// The horizontal-bars level hangs the figure on these.
	public SpringJoint2D[] grabJoints;
	GameObject[] parts;
	float rotating;
	bool jumpActivated;
	bool jumpAllowed;
	bool waitingForJump;
	bool jumpEnded;
	public string[] partNotInteractTags;
	public static Game main;
	public AudioClip flipSound;
	public AudioClip buySound;
	public int coins;
	public JumpStats jumpStats;
	public Vector3 flipCounter;

	public bool isInAir;
	public LayerMask airTimeMask;
	public float maxJump = 1.5f;

	void Awake() {
		main = this;
	}

	void Start() {
		LoadStats();
		StartCoroutine(allowJump());
		StartCoroutine(checkAirTime());
	}

	// Update is called once per frame
	void Update() {
		// maxJump is the time budget for the jump joints, as in Game_LM.
		if(jumpActivated) {
			if(maxJump > 0) {
				maxJump -= Time.deltaTime;
			} else {
				ActivateJump(false);
			}
		}
		if(rotating != 0) {
			// Positive direction gives negative torque.
			stickmanRoot.AddTorque(-10 * rotating);
		}
	}

	public void PlaySound(ref AudioClip clip, float volume = 1, float pitch = 1) {
		// Each sound gets its own temporary object, kept for as long as the clip plays: its length
		// divided by the pitch.
		GameObject go = new GameObject("sounder", new System.Type[]{typeof(AudioSource)});
		AudioSource source = go.GetComponent<AudioSource>();
		source.pitch = pitch;
		source.volume = volume;
		source.PlayOneShot(clip);
		Destroy(go, clip.length / pitch);
	}

	void LoadStats() {
		// parts takes every sibling of stickmanRoot in hierarchy order; the last one is the jump bone.
		parts = new GameObject[stickmanRoot.transform.parent.childCount];
		for(int i = 0; i < parts.Length; i++) {
			parts[i] = stickmanRoot.transform.parent.GetChild(i).gameObject;
		}
		flipSound = Resources.Load<AudioClip>("Sounds/flip");
		coins = PlayerPrefs.GetInt("coins");
		HUD.main.SetCoins(coins);
		Challenger.main.ShowTask();
	}

	public void GotoMenu() {
		UnityEngine.SceneManagement.SceneManager.LoadScene(0);
	}

	public void Restart() {
		UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
	}

	/// <summary>
	/// Ends the jump once: shows its stats and adds its score to the coins, saved at once.
	/// </summary>
	public void EndJump() {
		if(jumpEnded) {
			return;
		}
		jumpEnded = true;
		// 100 a flip, and 1 for each tenth of a second in the air.
		jumpStats.score = 100 * (jumpStats.backflips + jumpStats.frontflips) + (int)System.Math.Round(jumpStats.airTime * 10);
		HUD.main.SetStatsTableValues(jumpStats.backflips.ToString(), jumpStats.frontflips.ToString(), jumpStats.airTime.ToString("0.0"), jumpStats.score.ToString());
		HUD.main.ShowStatsTable(true);
		HUD.main.ShowControlls(false);
		// The challenge may pay its reward into coins before they are saved.
		Challenger.main.AddJump(jumpStats);
		coins += jumpStats.score;
		PlayerPrefs.SetInt("coins", coins);
		PlayerPrefs.Save();
		HUD.main.SetCoins(coins);
	}

	/// <summary>
	/// Samples every 0.1 s, as in Game_LM.
	/// </summary>
	IEnumerator checkAirTime() {
		yield return new WaitForSeconds(0.1f);
		if(jumpActivated) {
			isInAir = true;
			for(int i = 0; i < parts.Length; i++) {
				if(parts[i].GetComponent<Collider2D>() && parts[i].GetComponent<Collider2D>().IsTouchingLayers(airTimeMask)) {
					isInAir = false;
					break;
				}
			}
			if(isInAir) {
				jumpStats.airTime += 0.1f;
			}
			// x is the previous rotation, y the current one, and z the summed change.
			flipCounter.x = flipCounter.y;
			flipCounter.y = stickmanRoot.rotation;
			flipCounter.z += flipCounter.y - flipCounter.x;
			if(flipCounter.z <= -300)
			{
				jumpStats.backflips++;
				flipCounter.z = 0;
				HUD.main.ShowTextInWorldPos(stickmanRoot.transform.position + Vector3.up * 1.5f, jumpStats.backflips + " x BACKFLIP!");
			}
			else if(flipCounter.z >= 300)
			{
				jumpStats.frontflips++;
				flipCounter.z = 0;
				HUD.main.ShowTextInWorldPos(stickmanRoot.transform.position + Vector3.up * 1.5f, jumpStats.frontflips + " x FRONTFLIP!!");
			}
		}
		StartCoroutine(checkAirTime());
	}

	IEnumerator allowJump() {
		// The ragdoll stays kinematic for 1.5 s. The last child in parts is never released.
		yield return new WaitForSeconds(1.5f);
		for(int i = 0; i < parts.Length; i++) {
			if(parts[i].GetComponent<Rigidbody2D>() && i != parts.Length-1) {
				parts[i].GetComponent<Rigidbody2D>().isKinematic = false;
			}
		}
		yield return new WaitForSeconds(1);
		jumpAllowed = true;
		if(waitingForJump) {
			ActivateJump(true);
		}
		yield return new WaitForSeconds(2);
		if(!jumpActivated) {
			HUD.main.jumpButton.SetActive(false);
		}
	}

	public void GetRotation(int direction) {
		if(jumpAllowed) {
			rotating = direction;
		}
	}

	public void ActivateJump(bool active) {
		if(jumpAllowed) {
			if(!jumpActivated) {
				for(int i = 0; i < jumpJoints.Length; i++) {
					jumpJoints[i].enabled = active;
				}
				PlaySound(ref flipSound, 1f, 0.5f);
				jumpActivated = true;
			} else if(!active) {
				for(int i = 0; i < jumpJoints.Length; i++) {
					jumpJoints[i].enabled = false;
				}
			}
		} else {
			if(active) {
				waitingForJump = true;
				// Pressing early cuts the jump budget to 15 %.
				maxJump *= 0.15f;
			}
		}
	}

	public void Group(bool activate) {
		if(jumpAllowed) {
			for(int i = 0; i < groupJoints.Length; i++) {
				// In the air the pose changes faster.
				if(isInAir) {
					groupJoints[i].frequency = 15;
				} else {
					groupJoints[i].frequency = 2.5f;
				}
				groupJoints[i].enabled = activate;
			}
		}
	}

	public void Strech(bool activate) {
		if(jumpAllowed) {
			for(int i = 0; i < stretchJoints.Length; i++) {
				if(isInAir) {
					stretchJoints[i].frequency = 15;
				} else {
					stretchJoints[i].frequency = 5f;
				}
				stretchJoints[i].enabled = activate;
			}
		}
	}

	/// <summary>
	/// The sandbox's "grab" button and a broken joint on r_arm2 release the grab.
	/// </summary>
	public void Grab(bool activate) {
		for(int i = 0; i < grabJoints.Length; i++) {
			grabJoints[i].enabled = activate;
		}
	}

	public void HandlePartCollision(GameObject part, Collision2D col) {
		// Once the figure has been in the air after its jump, the first touch of an object that
		// interacts is the landing.
		if(jumpActivated && jumpStats.airTime > 0 && !MatchString(col.gameObject.tag, partNotInteractTags)) {
			EndJump();
		}
	}

	/// <summary>
	/// Exact, case-sensitive match. An empty array gives false.
	/// </summary>
	bool MatchString(string value, string[] comparsion) {
		for(int i = 0; i < comparsion.Length; i++) {
			if(value == comparsion[i]) {
				return true;
			}
		}
		return false;
	}
}
