/*
 * Runs one stickman level. LoadStats gathers the body parts under the stickman's parent. allowJump
 * then frees those parts and opens input; until it does, every input method except an early jump
 * press does nothing. Update and the joint methods turn input into spring joints and torque, and
 * checkAirTime samples air time and flips once a jump has started. Each counted body-part contact
 * goes to the handler picked by the saved level number. Win and Loose act only from the normal
 * state, so the first outcome holds; Win also saves the highest opened level, and both request an
 * interstitial ad.
 */
using System.Collections;
using UnityEngine;

public class Game_LM : MonoBehaviour {
    public enum GameState {normal, win, loose};
    public Rigidbody2D stickmanRoot;
    public SpringJoint2D[] jumpJoints;
    public SpringJoint2D[] groupJoints;
    public SpringJoint2D[] stretchJoints;
    /// <summary>
    /// Children of stickmanRoot's parent, root included, in hierarchy order; the handlers treat
    /// indexes 6 to 8 as landing parts, and allowJump keeps the last one kinematic.
    /// </summary>
    GameObject[] parts;
    float rotating;
    bool jumpActivated;
    bool jumpAllowed;
    bool waitingForJump;
    public string[] partNotInteractTags;
    public static Game_LM main;
    public GameState gameState = GameState.normal;
    public int levelID;
    public System.Action<int, GameObject>[] levelsHandlers;
    public AudioClip flipSound;
    public int score;
    public int coins;
    public JumpStats jumpStats;
    public Vector3 flipCounter;

    public bool isInAir;
    public LayerMask airTimeMask;
    /// <summary>
    /// Seconds the jump joints may stay on. Update spends it after the jump starts, and each early
    /// press cuts it to 15 percent.
    /// </summary>
    public float maxJump = 1.5f;

    int levelsCount = 4;
    

    void Awake() {
        main = this;
        levelsHandlers = new System.Action<int,GameObject>[7];
        // Levels 0 to 2: part 6, 7 or 8 touching an object tagged touch_plate wins, and any other
        // counted contact loses.
        levelsHandlers[0] = (int partIndex, GameObject collideObject) => {
            if(partIndex == 8 || partIndex == 7 || partIndex == 6) {
                if(collideObject.tag == "touch_plate") {
                    Win();
                } else {
                    Loose();
                }
            } else {
                Loose();
            }
        };

        levelsHandlers[1] = levelsHandlers[0];
        levelsHandlers[2] = levelsHandlers[0];

        // Water with exactly two backflips wins. Water with another count changes nothing and the
        // level goes on, while any other counted object loses.
        levelsHandlers[3] = (int partIndex, GameObject collideObject) => {
            if(collideObject.name == "Water") {
                if(jumpStats.backflips == 2) {
                    Win();
                }
            } else {
                Loose();
            }
        };

        levelsHandlers[4] = (int partIndex, GameObject collideObject) => {
            if(collideObject.name == "Water") {
                if(jumpStats.frontflips == 1) {
                    Win();
                }
            } else {
                Loose();
            }
        };

        levelsHandlers[5] = (int partIndex, GameObject collideObject) => {
            if(collideObject.name == "Water") {
                if(jumpStats.backflips >= 3) {
                    Win();
                }
            } else {
                Loose();
            }
        };

        levelsHandlers[6] = (int partIndex, GameObject collideObject) => {
            if(collideObject.name == "Water") {
                Win();
            } else {
                Loose();
            }
        };

        levelsCount = levelsHandlers.Length;
    }

    void Start() {
        LoadStats();
        StartCoroutine(allowJump());
        StartCoroutine(checkAirTime());
    }

    // Update is called once per frame
    void Update(){
        if(jumpActivated) {
            // At zero, ActivateJump(false) turns the jump joints off, and it does so again every
            // later frame because jumpActivated stays true.
            if(maxJump > 0) {
                maxJump -= Time.deltaTime;
            } else {
                ActivateJump(false);
            }
        }
        if(rotating != 0) {
            // Direction 1 gives torque -10, which is clockwise in Unity 2D.
            stickmanRoot.AddTorque(-10 * rotating);
        }
    }

    public void PlaySound(ref AudioClip clip, float volume = 1, float pitch = 1) {
        GameObject go = new GameObject("sounder", new System.Type[]{typeof(AudioSource)});
        AudioSource source = go.GetComponent<AudioSource>();
        source.pitch = pitch;
        source.volume = volume;
        source.PlayOneShot(clip);
        // Kept for as long as the clip plays: its length divided by the pitch, so at pitch 0.5 twice
        // its length.
        Destroy(go, clip.length / pitch);
    }

    void LoadStats() {
        // Defaults to 0 when unsaved. It indexes levelsHandlers, so it must stay within 0 to 6.
        levelID = PlayerPrefs.GetInt("levelID");
        parts = new GameObject[stickmanRoot.transform.parent.childCount];
        for(int i = 0; i < parts.Length; i++) {
            parts[i] = stickmanRoot.transform.parent.GetChild(i).gameObject;
        }
        flipSound = Resources.Load<AudioClip>("Sounds/flip");
    }

    public void GotoMenu() {
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    public void NextLevel() {
        levelID += 1;
        PlayerPrefs.SetInt("levelID", levelID);
        PlayerPrefs.Save();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level" + levelID.ToString());
    }

    public void Win() {
    	if(gameState == GameState.normal) {
            // Keeps the higher value, so a replay of an earlier level locks nothing.
            PlayerPrefs.SetInt("maxOpenedLevel", System.Math.Max(levelID + 1, PlayerPrefs.GetInt("maxOpenedLevel")));
            PlayerPrefs.Save();
    		HUD_LM.main.ShowWinScreen(true);
            gameState = GameState.win;
            // With seven handlers, levelID 5 gives 6 < 7 and shows Next Level, while levelID 6
            // gives 7 and hides it.
            if(levelID+1 < levelsCount)
                HUD_LM.main.nextLevelButton.SetActive(true);
            else
                HUD_LM.main.nextLevelButton.SetActive(false);

            AdManager.manager.ShowInterstitial();
    	}
    }
    public void Loose() {
    	if(gameState == GameState.normal) {
    		HUD_LM.main.ShowLooseScreen(true);
            gameState = GameState.loose;
            AdManager.manager.ShowInterstitial();
    	}
    }

    public void Restart() {
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Runs every 0.1 s by waiting, doing its work and then starting a fresh copy of itself.
    /// </summary>
    IEnumerator checkAirTime() {
        yield return new WaitForSeconds(0.1f);
        if(jumpActivated) {
            isInAir = true;
            // The stickman is airborne only when no part's Collider2D touches airTimeMask; each
            // airborne sample adds 0.1 s, and nothing is measured before the jump.
            for(int i = 0; i < parts.Length; i++) {
                if(parts[i].GetComponent<Collider2D>() && parts[i].GetComponent<Collider2D>().IsTouchingLayers(airTimeMask)) {
                    isInAir = false;
                    break;
                }
            }
            if(isInAir) {
                jumpStats.airTime += 0.1f;
            }
            // x is the previous rotation, y the current one and z the sum since the last flip.
            // Example: going from -50 to -170 adds -120 to z.
            flipCounter.x = flipCounter.y;
            flipCounter.y = stickmanRoot.rotation;
            flipCounter.z += flipCounter.y - flipCounter.x;
            // At 300 degrees either way a flip counts and z restarts at 0, dropping the rest: -310
            // gives one backflip and 0, not -10.
            if(flipCounter.z <= -300)
            {
                jumpStats.backflips++;
                flipCounter.z = 0;
                HUD_LM.main.ShowTextInWorldPos(stickmanRoot.transform.position + Vector3.up * 1.5f, jumpStats.backflips + " x BACKFLIP!");
            }
            else if(flipCounter.z >= 300)
            {
                jumpStats.frontflips++;
                flipCounter.z = 0;
                HUD_LM.main.ShowTextInWorldPos(stickmanRoot.transform.position + Vector3.up * 1.5f, jumpStats.frontflips + " x FRONTFLIP!!");
            }
        }
        StartCoroutine(checkAirTime());
    }

    IEnumerator allowJump() {
    	// At 1.5 s the parts turn dynamic; at 2.5 s input opens and an early press fires; at 4.5 s
    	// the jump button hides if the jump is still unused.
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
    		HUD_LM.main.jumpButton.SetActive(false);
    	}
    }

    public void GetRotation(int direction) {
        if (jumpAllowed) {
    	    rotating = direction;
        }
    }

    public void ActivateJump(bool active) {
        if (jumpAllowed) {
        	// The first allowed call sets the jump joints to active, plays the flip sound at half
        	// pitch and marks the jump as started; later calls can only switch the joints off.
        	if(!jumpActivated) {
                
        		for(int i = 0; i < jumpJoints.Length; i++) {
    		    	jumpJoints[i].enabled = active;
    	    	}
                PlaySound(ref flipSound, 1f, 0.5f);
                jumpActivated = true;
        	} else if(!active){
	    		for(int i = 0; i < jumpJoints.Length; i++) {
	    			jumpJoints[i].enabled = false;
	    		}
	    	}
        } else {
    		// An early press waits for allowJump and cuts maxJump: 1.5 s becomes 0.225 s, and a
    		// second early press leaves about 0.034 s.
    		if(active) {
    			waitingForJump = true;
    			maxJump *= 0.15f;
    		}
    	}
    }

    public void Group(bool activate) {
        if (jumpAllowed) {
    	    for(int i = 0; i < groupJoints.Length; i++) {
                // Springs are stiffer in the air (frequency 15) than on the ground (2.5), judged
                // by the last checkAirTime sample.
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
        if (jumpAllowed) {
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

    public void HandlePartCollision(GameObject part, GameObject collideObject) {
    	
    	// An unmatched part keeps index 0, which the landing rule treats as a losing part.
    	int partIndex = 0;
    	for(int i = 0; i < parts.Length; i++) {
    		if(parts[i] == part) {
    			partIndex = i;
    			break;
    		}
    	}

    	// Tags in partNotInteractTags never count, and nothing counts after a win or a loss.
    	if(!MatchString(collideObject.tag, partNotInteractTags) && gameState == GameState.normal) {
            levelsHandlers[levelID](partIndex, collideObject);
            
    	}
    }

    bool MatchString(string value, string[] comparsion) {
    	for(int i = 0; i < comparsion.Length; i++) {
    		if(value == comparsion[i]) {
    			return true;
    		}
    	}
    	return false;
    }
}
