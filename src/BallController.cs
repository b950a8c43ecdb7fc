/*
 * Moves the ball each physics step in one of four headings, and on touching a wall flies it to the
 * opposite edge of the screen with a short grow-and-shrink hop. Trigger contacts with enemies,
 * stopped players and checkpoints either send the ball back to its respawn point or update that
 * point, and touching the goal scores the level by pass count into PlayerPrefs. The moving state
 * is reported to the GameController on the MainCamera-tagged object, hop sizes come from that
 * object's StageGenerator, and CollisionTester objects clear the free flags that block a hop.
 */
using UnityEngine;

public class BallController : MonoBehaviour {
	/// <summary>
	/// Heading read by FixedUpdate: 0 stopped, 1 along -right, 2 along up, 3 along right, 4 along
	/// -up; trigger handlers here and CollisionTester set it back to 0.
	/// </summary>
	public int direction = 0;
	public int oldDirection = 0;
	/// <summary>
	/// Respawn point: the start position, then each CheckPoint touched; enemy and player hits
	/// return the ball here.
	/// </summary>
	public Vector3 lastPosition;
	public GameObject lastNode;
	public GameObject newNode;
	public Transform playerTransform;
	/// <summary>
	/// A CollisionTester clears this while it overlaps the ball; a wall hop in the matching
	/// direction happens only while the flag is true.
	/// </summary>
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
	/// <summary>
	/// Last state sent to GameController.ballMoving, so that flag is written only when movement
	/// starts or stops.
	/// </summary>
	public bool ballMoving = false;

	// GameController
	public GameObject gameController;

	// GoalLightPosition
	public GameObject goalBackground;
	public GameObject goalLight;

	// StarImagesObject
	public GUITexture[] starImages;

	// for PlayerPrefs
	private int level;
	private int stage;

	// Use this for initialization
	void Start () {
		// An unset "speed" key reads as 0, which gives the ball zero speed.
		ballSpeed = ballSpeed*PlayerPrefs.GetFloat("speed");

		// level and stage build the best-score key in win, e.g. level 2 and stage 5 give
		// "stars2-5".
		level = PlayerPrefs.GetInt("levelNumber");
		stage = PlayerPrefs.GetInt("loadLevel");

		// set starting point
		lastPosition = transform.position;
		gameController = GameObject.FindGameObjectWithTag("MainCamera");
		startScale = Vector3.one;
		endScale = new Vector3(3, 3, 3);
	}

	void FixedUpdate () {
		if(direction == 0 && ballMoving == true) {
			ballMoving = false;
			gameController.GetComponent<GameController>().ballMoving = false;
		}

		else if(direction != 0 && ballMoving == false) {
			ballMoving = true;	
			gameController.GetComponent<GameController>().ballMoving = true;
		}

		if(direction == 1 && fly == false) {
		    // Inside FixedUpdate Time.deltaTime is the fixed step, so ballSpeed is in world units
		    // per second.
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
			// This branch runs whatever the heading, because every move branch above needs fly to
			// be false; the collider stays off so no trigger fires mid-hop.
			if(collider2D.enabled == true) {
				collider2D.enabled = false;
			}
			t += Time.deltaTime * flySpeed;
			// Scale rises from 1 to 3 as t goes from 0 to 2 and falls back to 1 at t 4, with z
			// scale 0; the position reaches endPosition at t 4. With flySpeed 8, t reaches 4
			// exactly when stopFly runs at 0.5 s.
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
				// Turns a screen coordinate built from pixelUnit into world space; Unity's screen
				// y grows upward, so heading up targets the low row and heading down the high one,
				// and the ball lands on the far side.
				float pixelUnit = gameController.GetComponent<StageGenerator>().pixelUnit;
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
				// Heading left targets screen x 4.5 pixelUnit and heading right 0.5 pixelUnit;
				// pixelUnit 100 gives 450 and 50.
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
			transform.position = new Vector3(lastPosition.x, lastPosition.y, -5);
		}

		// Runs after every trigger entry; a CollisionTester that is still overlapping clears its
		// flag again in its next OnTriggerStay2D.
		freeRight = true;
		freeLeft = true;
		freeDown = true;
		freeUp = true;
	}

	void OnTriggerStay2D(Collider2D other)
	{
		if(direction == 0 && other.tag == "Player" && transform.position.x == other.transform.position.x && transform.position.y == other.transform.position.y
		   || other.tag == "Enemy" && transform.position == other.transform.position) {
		}

		if(direction == 0 && other.tag == "Player" && other.GetComponent<PlayerController>().direction == 0
		   || other.tag == "Enemy") {
		}
	}

	// Win!
	public void win() {
		direction = 0;

		// Stars come from the pass count: under 13 gives 3, 13 to 20 gives 2, 21 or more gives 1;
		// 15 passes stores 2.
		if(Camera.main.GetComponent<GameController>().numPasses < 13){
			PlayerPrefs.SetInt("nowStars", 3);
		} else if(Camera.main.GetComponent<GameController>().numPasses < 21){
			PlayerPrefs.SetInt("nowStars", 2);
		} else if(Camera.main.GetComponent<GameController>().numPasses >= 21){
			PlayerPrefs.SetInt("nowStars", 1);
		}

		// If stars already exsists
		if(PlayerPrefs.HasKey("stars" + level + "-" + stage)) {
			// Only a better result replaces the saved one, so a stored 3 survives a new 2.
			if(PlayerPrefs.GetInt("nowStars") > PlayerPrefs.GetInt("stars" + level + "-" + stage)) {
				PlayerPrefs.SetInt("stars" + level + "-" + stage, PlayerPrefs.GetInt("nowStars"));
			}
		} 

		// If stars aren't exsist
		else {
			PlayerPrefs.SetInt("stars" + level + "-" + stage, PlayerPrefs.GetInt("nowStars"));
		}

		takePosition();

		audio.Play();
		Camera.main.GetComponent<GameController>().goaled = true;
		Camera.main.GetComponent<GameController>().updateStarsSprite();
	}

	void stopFly() {
		fly = false;
		t = 0;
		float cameraUnit = gameController.GetComponent<StageGenerator>().cameraUnit;
		// Restores the StageGenerator's cameraUnit size after the flight's z scale of 0.
		transform.localScale = new Vector3(cameraUnit, cameraUnit, 1);
		collider2D.enabled = true;
	}

	void takePosition() {
		Transform keep = GameObject.FindGameObjectWithTag("Keep").transform;
		// Snaps onto the first Keep-tagged object and keeps the ball's own z.
		transform.position = new Vector3(keep.transform.position.x, keep.transform.position.y, transform.position.z);
	}
}
