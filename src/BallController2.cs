/*
 * Moves the ball in one of four headings at the inspector's ballSpeed and, on a wall hit, flies it
 * to the opposite screen edge. The moving state goes to the GameController on the
 * MainCamera-tagged object, and the hop targets and final scale come from its StageGenerator.
 * Winning only shows "YOU WIN" in the Respawn-tagged GUIText, and the trigger-stay handler only
 * logs. CollisionTester writes its free flags to BallController, not to this class.
 */
using UnityEngine;

public class BallController2 : MonoBehaviour {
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

	public Vector3 startScale;
	public Vector3 endScale;
	public Vector3 startPosition;
	public Vector3 endPosition;
	public float t;
	public float flySpeed;
	public float ballSpeed;
	public bool fly = false;
	public bool halfFly = false;

	public bool ballMoving = false;

	public GameObject gameController;

	// Use this for initialization
	void Start () {
		// Mathf.PingPong(4, 3) bounces back from 3, so this logs 2.
		Debug.Log ("Ping Pong " + Mathf.PingPong(4, 3));
		
		// set starting point
		lastPosition = transform.position;
		winText = GameObject.FindGameObjectWithTag("Respawn").guiText;
		gameController = GameObject.FindGameObjectWithTag("MainCamera");
		startScale = Vector3.one;
		endScale = new Vector3(3, 3, 3);
	}

	void FixedUpdate () {
		// GameController is written only on a change, e.g. on the first step after direction goes
		// from 0 to 3.
		if(direction == 0 && ballMoving == true) {
			ballMoving = false;
			gameController.GetComponent<GameController>().ballMoving = false;
			Debug.Log ("Hello");
		}

		else if(direction != 0 && ballMoving == false) {
			ballMoving = true;	
			gameController.GetComponent<GameController>().ballMoving = true;
			Debug.Log ("Hello");
		}

		if(direction == 1 && fly == false) {
		    // Time.deltaTime inside FixedUpdate is the fixed step; no stored speed setting is
		    // applied here.
		    transform.position += -transform.right * ballSpeed * Time.deltaTime;
		}

		else if(direction == 2 && fly == false) {
		    transform.position += transform.up * ballSpeed * Time.deltaTime;
		}

		else if(direction == 3 && fly == false) {
		    transform.position += transform.right * ballSpeed * Time.deltaTime;
		}

		else if(direction == 4 && fly == false) {
		    transform.position += -transform.up * ballSpeed * Time.deltaTime;
		}

		// Hop to the wall
		else if(fly == true){
			// A set fly flag outranks any heading; the collider stays off until stopFly turns it
			// back on.
			if(collider2D.enabled == true) {
				collider2D.enabled = false;
			}
			t += Time.deltaTime * flySpeed;
			// PingPong(t, 2) + 1 gives scale 1 at t 0, 3 at t 2 and 1 again at t 4, and the Lerp
			// reaches endPosition at t 4, where it clamps.
			transform.localScale = new Vector3(Mathf.PingPong(t, 2) + 1, Mathf.PingPong(t, 2) + 1, 0);
			transform.position = Vector3.Lerp(startPosition, endPosition, t / 4);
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
			transform.position = new Vector3(lastPosition.x, lastPosition.y, transform.position.z);
		}

		else if(other.tag == "CheckPoint") {
			lastPosition = other.transform.position;
		}

		else if(other.tag == "Wall") {
			// Wall collision
			if(direction == 2 && freeUp == true) {
				float pixelUnit = gameController.GetComponent<StageGenerator>().pixelUnit;
				// The up and down targets are screen y 1.87 and 5.87 pixelUnit at the near clip
				// plane; pixelUnit 100 gives 187 and 587, with the lower one used when heading up.
				float animationMove = gameController.camera.ScreenToWorldPoint(new Vector3(0, pixelUnit-(pixelUnit / 2) + (pixelUnit * 1.37f), gameController.camera.nearClipPlane)).y;
				startPosition = transform.position;
				endPosition = new Vector3(transform.position.x, animationMove, transform.position.z);
				fly = true;
				collider2D.enabled = false;
				Invoke("stopFly", 0.5f);
				freeRight = true;
				freeLeft = true;
				freeDown = true;
				freeUp = true;
			}

			else if(direction == 4 && freeDown == true) {
				float pixelUnit = gameController.GetComponent<StageGenerator>().pixelUnit;
				float animationMove = gameController.camera.ScreenToWorldPoint(new Vector3(0, 5*pixelUnit-(pixelUnit / 2) + (pixelUnit * 1.37f), gameController.camera.nearClipPlane)).y;
				startPosition = transform.position;
				endPosition = new Vector3(transform.position.x, animationMove, transform.position.z);
				fly = true;
				collider2D.enabled = false;
				Invoke("stopFly", 0.5f);
				freeRight = true;
				freeLeft = true;
				freeDown = true;
				freeUp = true;
			}
			
			else if(direction == 1 && freeLeft == true) {
				float pixelUnit = gameController.GetComponent<StageGenerator>().pixelUnit;
				float animationMove = gameController.camera.ScreenToWorldPoint(new Vector3(5*pixelUnit-(pixelUnit / 2), 0, gameController.camera.nearClipPlane)).x;
				startPosition = transform.position;
				endPosition = new Vector3(animationMove, transform.position.y, transform.position.z);
				fly = true;
				collider2D.enabled = false;
				Invoke("stopFly", 0.5f);
				freeRight = true;
				freeLeft = true;
				freeDown = true;
				freeUp = true;
			}
		
			else if(direction == 3 && freeRight == true) {
				float pixelUnit = gameController.GetComponent<StageGenerator>().pixelUnit;
				// Heading right lands at screen x 0.5 pixelUnit and heading left at 4.5 pixelUnit,
				// on the opposite side.
				float animationMove = gameController.camera.ScreenToWorldPoint(new Vector3(pixelUnit-(pixelUnit / 2), 0, gameController.camera.nearClipPlane)).x;
				startPosition = transform.position;
				endPosition = new Vector3(animationMove, transform.position.y, transform.position.z);
				fly = true;
				collider2D.enabled = false;
				Invoke("stopFly", 0.5f);
				freeRight = true;
				freeLeft = true;
				freeDown = true;
				freeUp = true;
			}
		}

		// Hit the standing Player while moving then go back to last position
		if(other.tag == "Player" && direction == 0 && other.GetComponent<PlayerController>().direction != 0) {
		}

		else if(other.tag == "Player" && direction != 0 && other.GetComponent<PlayerController>().direction == 0) {
		    direction = 0;
			// A moving ball that meets a stopped player stops and respawns at lastPosition with z
			// forced to -5.
			transform.position = new Vector3(lastPosition.x, lastPosition.y, -5);
		}

		// Every trigger entry ends here, so all free flags are true once the handler returns.
		freeRight = true;
		freeLeft = true;
		freeDown = true;
		freeUp = true;
	}

	void OnTriggerStay2D(Collider2D other)
	{
		// && binds before ||, so this logs for a stopped ball sharing a player's x and y, or for
		// an enemy at the same position; neither block changes state.
		if(direction == 0 && other.tag == "Player" && transform.position.x == other.transform.position.x && transform.position.y == other.transform.position.y
		   || other.tag == "Enemy" && transform.position == other.transform.position) {
			Debug.Log ("Is this what happends?");
		}

		if(direction == 0 && other.tag == "Player" && other.GetComponent<PlayerController>().direction == 0
		   || other.tag == "Enemy") {
			Debug.Log (" hah Is this what happends?");
		}
	}

	public void win() {
		direction = 0;
		// Stops the ball and writes the win text; nothing is saved.
		winText.text = "YOU WIN";
	}

	void stopFly() {
		fly = false;
		t = 0;
		float cameraUnit = gameController.GetComponent<StageGenerator>().cameraUnit;
		// Restores the cameraUnit size with z 1 after the flight's z scale of 0.
		transform.localScale = new Vector3(cameraUnit, cameraUnit, 1);
		collider2D.enabled = true;
	}

	void takePosition() {
	}
}
