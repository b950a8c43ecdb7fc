/*
 * Slides the ball at a fixed 2 world units per second in one of four headings. An upward wall hit
 * starts a one-second grow animation, and the other wall hits teleport the ball to fixed
 * coordinates. A moving player that bumps into the stopped ball passes its heading on, when the
 * matching free flag allows, and is placed at the ball's respawn point. Reaching the goal only
 * shows "YOU WIN" in the GUIText on the Respawn-tagged object.
 */
using UnityEngine;

public class BallController1 : MonoBehaviour {
	public int direction = 0;
	public int oldDirection = 0;
	public Vector3 lastPosition;
	public GUIText winText;
	public GameObject lastNode;
	public GameObject newNode;
	public Transform playerTransform;
	public bool freeUp = true;
	public bool freeRight = true;
	public bool freeLeft = true;
	public bool freeDown = true;

	// Ball is arriving to wall
	public Vector3 startScale;
	public Vector3 endScale;
	public Vector3 startPosition;
	public Vector3 endPosition;
	public float t;
	public bool fly = false;

	// Use this for initialization
	void Start () {
		lastPosition = transform.position;
		// An object tagged Respawn with a GUIText must exist, because win writes to it.
		winText = GameObject.FindGameObjectWithTag("Respawn").guiText;
		startScale = Vector3.one;
		endScale = new Vector3(3, 3, 3);
	}

	void FixedUpdate () {
		
		if(direction == 1 && fly == false) {
		    // The fly branch below runs only when no move branch does, and it changes the scale
		    // but not the position.
		    transform.position += -transform.right * 2 * Time.deltaTime;
		}

		else if(direction == 2 && fly == false) {
		    transform.position += transform.up * 2 * Time.deltaTime;
		}

		else if(direction == 3 && fly == false) {
		    transform.position += transform.right * 2 * Time.deltaTime;
		}

		else if(direction == 4 && fly == false) {
		    transform.position += -transform.up * 2 * Time.deltaTime;
		}

		// Hop to the wall
		else if(fly == true){
			// One step of the scale change toward endScale for each FixedUpdate: t reaches 1 over
			// the 1 s flight.
			if(t < 0.5f) {
				t += Time.deltaTime;
				transform.localScale = Vector3.Lerp(startScale, endScale, t);
			}

			else if(t >= 0.5f && t < 1) {
				t += Time.deltaTime;
				transform.localScale = Vector3.Lerp(startScale, endScale, t);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// Hit the Keep then win
		if(other.tag == "Keep") {
			win ();
		}

		// Hit the enemy head then die
		else if(direction != 0 && other.tag == "Enemy") {
			direction = 0;
			transform.position = lastPosition;
		}

		else if(other.tag == "CheckPoint") {
			lastPosition = other.transform.position;
		}

		else if(other.tag == "Wall") {
			// Wall collision
			if(direction == 2) {
				fly = true;
				// During the hop the heading stays 2 but the move branch is skipped, so the ball
				// grows in place until stopFly runs after 1 s.
				Invoke("stopFly", 1f);
			}
			
			else if(direction == 4) {
				// Jumps at once to fixed world coordinates with z 0: heading down sets y to 1,
				// left sets x to 3, right sets x to 0.
				transform.position = new Vector3(transform.position.x, 1, 0);
			}
			
			else if(direction == 1) {
				transform.position = new Vector3(3, transform.position.y, 0);
			}
		
			else if(direction == 3) {
				transform.position = new Vector3(0, transform.position.y, 0);
			}
		}

		// Hit the Player then player dies and goes back to last node
		if(other.tag == "Player" && direction == 0 && other.GetComponent<PlayerController>().direction != 0) {
		    // With the matching free flag set, the player stops at the ball's respawn point,
		    // keeping its own z, and the ball takes the player's heading; otherwise the player
		    // stops and returns to its own lastPosition.
		    if(other.GetComponent<PlayerController>().direction == 1) {
				if(freeLeft == true) {
					other.GetComponent<PlayerController>().direction = 0;
					other.transform.position = new Vector3(lastPosition.x, lastPosition.y, other.transform.position.z);
					direction = 1;
				} else {
					other.GetComponent<PlayerController>().direction = 0;
					other.transform.position = other.GetComponent<PlayerController>().lastPosition;
				}
		    } else if(other.GetComponent<PlayerController>().direction == 2) {
				if(freeUp == true) {
					other.GetComponent<PlayerController>().direction = 0;
					other.transform.position = new Vector3(lastPosition.x, lastPosition.y, other.transform.position.z);
					direction = 2;
					Debug.Log("Fuck this fucking shit!");
				} else {
					other.GetComponent<PlayerController>().direction = 0;
					other.transform.position = other.GetComponent<PlayerController>().lastPosition;
				}
		    } else if(other.GetComponent<PlayerController>().direction == 3) {
				if(freeRight == true) {
					other.GetComponent<PlayerController>().direction = 0;
					other.transform.position = new Vector3(lastPosition.x, lastPosition.y, other.transform.position.z);
					direction = 3;
				} else {
					other.GetComponent<PlayerController>().direction = 0;
					other.transform.position = other.GetComponent<PlayerController>().lastPosition;
				}
		    } else if(other.GetComponent<PlayerController>().direction == 4) {
				if(freeDown == true) {
					other.GetComponent<PlayerController>().direction = 0;
					other.transform.position = new Vector3(lastPosition.x, lastPosition.y, other.transform.position.z);
					direction = 4;
				} else {
					other.GetComponent<PlayerController>().direction = 0;
					other.transform.position = other.GetComponent<PlayerController>().lastPosition;
				}
		    }
		}

		else if(other.tag == "Player" && direction != 0 && other.GetComponent<PlayerController>().direction == 0) {
		    direction = 0;
			// The full stored vector is used here, z included.
			transform.position = lastPosition;
		}
	}

	void OnTriggerStay2D(Collider2D other)
	{
		// && binds before ||, so this reads as a stopped ball on a player, or an enemy on the
		// ball; Unity's Vector3 == allows a tiny tolerance.
		if(direction == 0 && other.tag == "Player" && transform.position == other.transform.position || other.tag == "Enemy" && transform.position == other.transform.position) {
			// An enemy has no PlayerController, so only a player is moved back.
			if(other.GetComponent<PlayerController>()) {
				other.transform.position = other.GetComponent<PlayerController>().oldPosition;
			}
			Debug.Log ("Is this what happends?");
		}
	}

	public void win() {
		// Stops the ball and shows the text; no score is stored.
		direction = 0;
		winText.text = "YOU WIN";
	}

	void stopFly() {
		fly = false;
		t = 0;
		// t is set back to 0 so the next up-wall hop grows again from startScale.
		transform.localScale = startScale;
	}
}
