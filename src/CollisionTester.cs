/*
 * Trigger objects, each with a type that picks one free flag of the Ball-tagged BallController to
 * clear while they overlap and to restore on exit. During the overlap, a ball heading into the
 * blocked side is stopped and sent to the last CheckPoint that this object touched. When one of
 * these objects touches a ColliderWall, it moves itself to the opposite side of the screen, using
 * a column width taken from the screen width.
 */
using UnityEngine;

public class CollisionTester : MonoBehaviour {

	public GameObject mother;
	public GameObject gameController;
	/// <summary>
	/// The side this object blocks: 1 right (heading 3), 2 down (heading 4), 3 left (heading 1), 4
	/// up (heading 2); any other value blocks nothing.
	/// </summary>
	public int type;
	public bool left = false;
	public bool right = false;
	public bool down = false;
	public bool up = false;
	public bool willLock = false;
	public Vector3 lastNode;

	void Awake() {
		gameController = GameObject.FindWithTag("MainCamera");
	}
	void Start () {
		mother = GameObject.FindGameObjectWithTag("Ball");
	}

	// Update is called once per frame
	void Update () {
	}

	void LateUpdate () {
	}

	void OnTriggerEnter2D(Collider2D other)
    {
		// The Ball-tagged collider must carry a BallController component for these flag writes.
		if(other.tag == "Ball") {
			switch (type)
			{
			case 1:
				other.GetComponent<BallController>().freeRight = false;
				if(other.GetComponent<BallController>().direction == 3) {
				}
				break;
			case 2:
				other.GetComponent<BallController>().freeDown = false;
				if(other.GetComponent<BallController>().direction == 4) {
				}
				break;
			case 3:
				other.GetComponent<BallController>().freeLeft = false;
				if(other.GetComponent<BallController>().direction == 1) {
				}
				break;
			case 4:
				other.GetComponent<BallController>().freeUp = false;
				if(other.GetComponent<BallController>().direction == 2) {
				}
				break;
			}
		}

		if(other.tag == "CheckPoint") {
			// Set from checkpoints that this object touches; OnTriggerStay2D sends a blocked ball
			// here.
			lastNode = other.transform.position;
		}

		if(other.tag == "ColliderWall") {
			// The names are checked in the order up, down, left, right with case-sensitive
			// Contains, so a wall's name needs one of these words in lower case.
			if(other.name.Contains("up")) {
				// Screen.width is an int, so the division truncates: width 643 gives 128, and the
				// up target is 128 - 64 + 175.36 = 239.36 pixels.
				float pixelUnit = (Screen.width-2) / 5;
                float temp = pixelUnit - (pixelUnit / 2) + (pixelUnit * 1.37f);
				// The same value is passed as screen x and y, and only the axis being moved is
				// read back.
				float animationMove = gameController.camera.ScreenToWorldPoint(new Vector3(temp, temp, gameController.camera.nearClipPlane)).y;
                up = true;
				transform.position = new Vector3(transform.position.x, animationMove, transform.position.z);
				Debug.Log ("Top Wall");
			}

			else if(other.name.Contains("down")) {
				float pixelUnit = (Screen.width-2) / 5;
				float temp = (5*pixelUnit)-(pixelUnit / 2) + (pixelUnit * 1.37f);
				float animationMove = gameController.camera.ScreenToWorldPoint(new Vector3(temp, temp, gameController.camera.nearClipPlane)).y;
                down = true;
                transform.position = new Vector3(transform.position.x, animationMove, transform.position.z);
				Debug.Log ("Bottom Wall");
			}

			else if(other.name.Contains("left")) {
				float pixelUnit = (Screen.width-2) / 5;
				float temp = (5*pixelUnit)-(pixelUnit / 2);
				float animationMove = gameController.camera.ScreenToWorldPoint(new Vector3(temp, temp, gameController.camera.nearClipPlane)).x;
                left = true;
                transform.position = new Vector3(animationMove, transform.position.y, transform.position.z);
				Debug.Log ("Left Wall");
			}

			else if(other.name.Contains("right")) {
				float pixelUnit = (Screen.width-2) / 5;
				float temp = pixelUnit-(pixelUnit / 2);
				float animationMove = gameController.camera.ScreenToWorldPoint(new Vector3(temp, temp, gameController.camera.nearClipPlane)).x;
                right = true;
                transform.position = new Vector3(animationMove, transform.position.y, transform.position.z);
				Debug.Log ("Right Wall");
			}
		}
    }

	void OnTriggerExit2D(Collider2D other)
    {
		if(other.tag == "Ball") {
			// Restores the flag that this object cleared, whatever the ball's heading.
			switch (type)
			{
			case 1:
				other.GetComponent<BallController>().freeRight = true;
                break;
			case 2:
				other.GetComponent<BallController>().freeDown = true;
                break;
			case 3:
				other.GetComponent<BallController>().freeLeft = true;
                break;
			case 4:
				other.GetComponent<BallController>().freeUp = true;
                break;
			}
		}
    }

	void OnTriggerStay2D(Collider2D other)
    {
		if(other.tag == "Ball") {
			// Runs on every physics step of the overlap, so it clears again the flag that
			// BallController resets to true on each trigger entry, and it stops a ball heading
			// into the blocked side at lastNode with z -5.
			switch (type)
			{
			case 1:
				other.GetComponent<BallController>().freeRight = false;
				if(other.GetComponent<BallController>().direction == 3) {
					other.GetComponent<BallController>().direction = 0;
					other.transform.position = new Vector3(lastNode.x, lastNode.y, -5);
				}
				break;
			case 2:
				other.GetComponent<BallController>().freeDown = false;
				if(other.GetComponent<BallController>().direction == 4) {
					other.GetComponent<BallController>().direction = 0;
					other.transform.position = new Vector3(lastNode.x, lastNode.y, -5);
				}
				break;
			case 3:
				other.GetComponent<BallController>().freeLeft = false;
				if(other.GetComponent<BallController>().direction == 1) {
					other.GetComponent<BallController>().direction = 0;
					other.transform.position = new Vector3(lastNode.x, lastNode.y, -5);
				}
				break;
			case 4:
				other.GetComponent<BallController>().freeUp = false;
				if(other.GetComponent<BallController>().direction == 2) {
					other.GetComponent<BallController>().direction = 0;
					other.transform.position = new Vector3(lastNode.x, lastNode.y, -5);
				}
				break;
			}
		}
    }
}
