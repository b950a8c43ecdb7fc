/*
 * Runs the play screen of one stage. On load it recomputes the saved total score and labels the
 * level and stage. Each frame it turns a swipe that starts on a resting player into a move
 * direction on that player's PlayerController. PlayerController reports back through playerMoving,
 * while ballMoving and goaled are only read here: ballMoving blocks swipes and goaled brings up
 * the win panels.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {

	public Collider2D other;
	public Vector2 touch1;
	public Vector2 touch2;
	public bool playerMoving;
	public bool ballMoving;
	public bool goaled;
	public GameObject passes;
	public GameObject level;
	public GameObject stage;
	public int numPasses;
	public Transform panelGameBtns;
	public Transform panelWinBtns;
	public Transform panelGoal;
	public Transform panelTarget;

	public Transform fakeBanner;
	public GameObject[] stars;
	public GameObject goalText;
	// Use this for initialization
	void Start () {
		// Sums the stars saved for 10 levels × 10 stages; gameScore is 10 per star plus 500 per
		// landingScore point, e.g. 20 stars and landingScore 1 give 700.
		int score = 0;
		for (int i = 1; i <= 10; i++) {
				for (int j =1; j <= 10; j++) {
					score = score + PlayerPrefs.GetInt("stars"+i+"-"+j);
					PlayerPrefs.SetInt("gameScore", score*10 + PlayerPrefs.GetInt("landingScore") * 500);
				}
		}
		level.GetComponent<UILabel>().text = "LEVEL : " + PlayerPrefs.GetInt("levelNumber");
		stage.GetComponent<UILabel>().text = "STAGE : " + PlayerPrefs.GetInt("loadLevel");
		if(PlayerPrefs.GetInt("levelNumber")==10 && PlayerPrefs.GetInt("loadLevel")==10){
			fakeBanner.localPosition = Vector3.zero;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)){
			backButton();
		}

		if(!other){
			other = GameObject.FindGameObjectWithTag("Ball").collider2D;
		}

		if(Input.GetMouseButtonDown(0)) {
			Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			touch1 = new Vector2 (mouse.x, mouse.y);
			if(Physics2D.OverlapPoint(touch1)){
				other = Physics2D.OverlapPoint(touch1);
			}	

		}
		// A swipe counts only if it is released after pressing a Player at rest, while neither a
		// player nor the ball is moving.
		if(Input.GetMouseButtonUp(0) && other.gameObject.tag=="Player" && other.gameObject.GetComponent<PlayerController>().direction==0 && !playerMoving && !ballMoving) {
			Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			touch2 = new Vector2 (mouse.x, mouse.y);
			// The longer axis decides the direction, and moves under 0.3 world units are ignored;
			// e.g. a swipe from (0,0) to (-1,0.2) gives dx -1, so direction 1, which is left.
			if(Mathf.Abs (touch2.x-touch1.x) > Mathf.Abs (touch2.y-touch1.y)){
				if(touch2.x-touch1.x < (-0.3f)){
					other.GetComponent<PlayerController>().direction = 1;
					numPasses++;
					passes.GetComponent<UILabel>().text = "PASSES - "+numPasses;
				}
				else if(touch2.x-touch1.x > 0.3f){
					other.GetComponent<PlayerController>().direction = 3;
					numPasses++;
					passes.GetComponent<UILabel>().text = "PASSES - "+numPasses;
				}
			}
			else {
				if(touch2.y-touch1.y < (-0.3f)){
					other.GetComponent<PlayerController>().direction = 4;
					numPasses++;
					passes.GetComponent<UILabel>().text = "PASSES - "+numPasses;
				}
				else if(touch2.y-touch1.y > 0.3f){
					other.GetComponent<PlayerController>().direction = 2;
					numPasses++;
					passes.GetComponent<UILabel>().text = "PASSES - "+numPasses;
				}
			}
		}

		// After a goal, the game buttons are parked off-screen and the goal panel eases 10% of the
		// remaining distance toward panelTarget each frame.
		if(goaled) {
			panelGameBtns.transform.localPosition = new Vector3(-1000,-1000,1000);
			panelWinBtns.transform.localPosition = new Vector3(0,0,panelWinBtns.transform.localPosition.z);
			panelGoal.transform.localPosition = Vector3.Lerp(panelGoal.transform.localPosition, panelTarget.transform.localPosition, 0.1f);
		}

	}

	public void backButton(){
		Application.LoadLevel("Menu2");
	}

	public void replayButton(){
		Application.LoadLevel("Main");
	}

	public void tournamentButton(){
		Application.LoadLevel("Menu2");
	}

	/// <summary>
	/// On stage 10, 15 or more stars across the level's 10 stages mark the level cleared and open
	/// TournamentSheet, while fewer return to Menu2; earlier stages increment loadLevel, e.g. 4 to
	/// 5, and reload Main.
	/// </summary>
	public void nextButton(){
		int soma = 0;
		int levelNumber = PlayerPrefs.GetInt("levelNumber");
		for (int i = 0; i<10; i++){
						soma += PlayerPrefs.GetInt("stars"+levelNumber+"-"+(i+1));
					}
		if(PlayerPrefs.GetInt("loadLevel")==10 && soma >= 15){
			PlayerPrefs.SetInt("levelCleared"+levelNumber, 1);
			Application.LoadLevel("TournamentSheet");
		}
		
		else if (PlayerPrefs.GetInt("loadLevel")==10){
				Application.LoadLevel("Menu2");
			}
		else{
		PlayerPrefs.SetInt("loadLevel", PlayerPrefs.GetInt("loadLevel")+1);
		Application.LoadLevel("Main");
		}
	}

	public void updateStarsSprite(){
		int starsPerStage = PlayerPrefs.GetInt("nowStars");
		for(int i=0; i<starsPerStage; i++){
			stars[i].GetComponent<UISprite>().spriteName = "game_star_pass";
		}
		for(int i=0; i<3; i++){
			StartCoroutine(growStars(i, starsPerStage));
		}
	}

	/// <summary>
	/// Star n grows after 0.3·(n+1) seconds, so at 0.3, 0.6 and 0.9 s, and plays its sound only if
	/// it was earned.
	/// </summary>
	IEnumerator growStars(int n, int starsPerStage){
		goalText.GetComponent<StarController>().startGrow();
		yield return new WaitForSeconds(0.3f * (n+1));
		goalText.GetComponent<StarController>().startGrow();
		stars[n].GetComponent<StarController>().startGrow();
		if(n<starsPerStage){
			stars[n].audio.Play();
		}
	}

}
