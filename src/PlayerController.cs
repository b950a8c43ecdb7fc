/*
 * Moves one player on the grid: a nonzero direction, set by GameController from a swipe, slides it
 * each physics step until a trigger stops it. Touching the ball while moving passes the direction
 * to BallController if the ball is free that way, then glides the player onto the ball's last
 * position. A blocked ball or any other obstacle snaps the player back to the last checkpoint it
 * crossed. The moving state is mirrored to GameController to block further swipes.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	public int direction;
	public Vector3 lastPosition;
	public Vector3 oldPosition;
	public float playerSpeed;
	public GameObject gameController;
	public bool playerMoving;
	private bool fly;
	public float flySpeed;
	private float t;
	private Vector3 startPosition;
	private Vector3 endPosition;

	// Use this for initialization
	void Start () {
		// Scaled once at start by the saved speed setting, e.g. 2 × 1.2 × 1.25 gives 3 world units
		// per second.
		playerSpeed = playerSpeed * 1.2f * PlayerPrefs.GetFloat("speed");
		lastPosition = transform.position;
		gameController = GameObject.FindGameObjectWithTag("MainCamera");
	}
	
	/// <summary>
	/// Only changes of state are pushed to the GameController found on the MainCamera-tagged
	/// object.
	/// </summary>
	void FixedUpdate () {
		if(direction==0 && playerMoving){
			playerMoving = false;
			gameController.GetComponent<GameController>().playerMoving = false;
		}
		else if (!playerMoving && direction!=0){
			playerMoving = true;
			gameController.GetComponent<GameController>().playerMoving = true;
		}

		// Directions are 1 left, 2 up, 3 right and 4 down, along the player's own axes; inside
		// FixedUpdate, Time.deltaTime is the fixed step.
		if(direction == 1){
			transform.position += -transform.right * playerSpeed * Time.deltaTime;
		} 
		else if(direction == 2){
			transform.position += transform.up * playerSpeed * Time.deltaTime;
		} 
		else if(direction == 3){
			transform.position += transform.right * playerSpeed * Time.deltaTime;
		}
		else if(direction == 4){
			transform.position += -transform.up * playerSpeed * Time.deltaTime;
		}
		else if (fly){
			t += Time.deltaTime * flySpeed;
			transform.position = Vector3.Lerp(startPosition, endPosition,t/4);
			if(t>=4){
				fly = false;
				t = 0;
			}
		}

	}

	void OnTriggerStay2D (Collider2D other) {
		if(other.tag == "Ball"){
			if(direction != 0){
				if(direction == 1 ){
					if(other.GetComponent<BallController>().freeLeft){
					other.GetComponent<BallController>().direction = direction;
					direction = 0;
					startPosition = transform.position;
					endPosition = new Vector3(other.GetComponent<BallController>().lastPosition.x,other.GetComponent<BallController>().lastPosition.y, transform.position.z);
					fly = true;
					}
					else {
						direction = 0;
						transform.position = lastPosition;
					}
				}
				else if(direction == 2 ){
					if(other.GetComponent<BallController>().freeUp){
					other.GetComponent<BallController>().direction = direction;
					direction = 0;
						startPosition = transform.position;
						endPosition = new Vector3(other.GetComponent<BallController>().lastPosition.x,other.GetComponent<BallController>().lastPosition.y, transform.position.z);
						fly = true;
					}
					else {
						direction = 0;
						transform.position = lastPosition;
					}
				}
				else if(direction == 3 ){
					if(other.GetComponent<BallController>().freeRight){
					other.GetComponent<BallController>().direction = direction;
					direction = 0;
						startPosition = transform.position;
						endPosition = new Vector3(other.GetComponent<BallController>().lastPosition.x,other.GetComponent<BallController>().lastPosition.y, transform.position.z);
						fly = true;
					}
					else {
						direction = 0;
						transform.position = lastPosition;
					}
				}
				else if(direction == 4 ){
					if(other.GetComponent<BallController>().freeDown){
					other.GetComponent<BallController>().direction = direction;
					direction = 0;
						startPosition = transform.position;
						endPosition = new Vector3(other.GetComponent<BallController>().lastPosition.x,other.GetComponent<BallController>().lastPosition.y, transform.position.z);
						fly = true;
					}
					else {
						direction = 0;
						transform.position = lastPosition;
					}
				}
			}
		}
		// While moving, any other trigger except checkpoints and collision testers counts as an
		// obstacle.
		if(other.tag != "Ball" && direction != 0 && other.tag !="CheckPoint" && other.tag != "CollisionTester"){
			direction = 0;
			transform.position = lastPosition;
		}

		if (other.tag == "CheckPoint"){
				oldPosition = lastPosition;
				// The checkpoint's x and y become the reset point, keeping the player's own z, and
				// the previous reset point is kept in oldPosition.
				lastPosition = new Vector3(other.transform.position.x, other.transform.position.y, transform.position.z);
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.tag == "Ball"){
			audio.Play();
		}
	}


}
