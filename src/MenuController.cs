/*
 * Runs the stage menu of one level. On load it recomputes the saved total score the same way as
 * the play screen, shows ads, and marks the current level cleared once its 10 stages hold 13 or
 * more stars.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {

	public int stagesNumber;
	public int levelNumber;
	public Texture2D btnLevel;
	public Texture2D btnPlay;
	public Texture2D btnBack;
	public Texture2D[] starTextures;

	public GameObject stageNumber;

	public int[] stars;
	public int starsPerLevel;
	// Use this for initialization
	void Start () {

		int score = 0;
		for (int i = 1; i <= 10; i++) {
						for (int j =1; j <= 10; j++) {
							score = score + PlayerPrefs.GetInt("stars"+i+"-"+j);
				PlayerPrefs.SetInt("gameScore", score*10 + PlayerPrefs.GetInt("landingScore") * 500);
						}
				}

		stars = new int[10];
		AdvertisementHandler.ShowAds();
		levelNumber = PlayerPrefs.GetInt ("levelNumber");
		for (int i = 0; i<10; i++){
			starsPerLevel = starsPerLevel+PlayerPrefs.GetInt("stars"+levelNumber+"-"+(i+1));
		}
		// For example, stars of 3, 3, 3, 2 and 2 on five stages sum to 13 and set levelCleared.
		if(starsPerLevel >= 13){
			PlayerPrefs.SetInt("levelCleared"+levelNumber, 1);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)){
			back();
		}
	}

	void OnGUI () {
	}

	public void back(){
		Application.LoadLevel("TournamentSheet");
	}

	public void play(){
		if(!PlayerPrefs.HasKey("loadLevel")){
			PlayerPrefs.SetInt("loadLevel", 1);
		}
		Application.LoadLevel("Main") ;
	}
}
