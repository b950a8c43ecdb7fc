using UnityEngine;
using System.Collections;

public class LandingController : MonoBehaviour {

	public float offset;
	private float unit;
	private float unitTall;
	private float unit2;

	public Texture btnPlay;
	public Texture btnTournament;
	public Texture btnLike;
	public Texture btnRank;
	public Texture btnSettings;


	// Use this for initialization
	void Start () {
		if (!PlayerPrefs.HasKey("PlayerTshirt")){
			Application.LoadLevel("SelectTeam");
		}
		if(!PlayerPrefs.HasKey("volume")) {
			PlayerPrefs.SetFloat("volume",0.5f);
		}
		if(!PlayerPrefs.HasKey("PlayerTshirt")){
			Application.LoadLevel("SelectTeam");
		}

		if(!PlayerPrefs.HasKey("speed")) {
			PlayerPrefs.SetFloat("speed", 1.25f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
		}

		unit = Screen.width * 0.36f;
		unitTall = unit * 0.56f;
		unit2 = (Screen.width - 2*unit)/3;
	}

	public void play(){
		StartCoroutine(playRoutine());
	}

	public void tournament(){
		StartCoroutine(tournamentRoutine());
	}

	public void like(){
		Application.OpenURL("market://details?id=com.melraria.gogofootball");
	}

	public void rank(){

		#if UNITY_ANDROID
		GooglePlayGames.PlayGamesPlatform.Activate();
		Social.localUser.Authenticate((bool success) => {
			showRank();
		});
		
		if(PlayerPrefs.HasKey("gameScore")){
			Social.ReportScore(PlayerPrefs.GetInt("gameScore"), "LEADERBOARD_ID_PLACEHOLDER", (bool success)=>{

			});
		}
		#endif
	}

	void showRank(){
		#if UNITY_ANDROID
		Social.ShowLeaderboardUI();
		#endif
	}

	public void settings(){
		StartCoroutine(settingsRoutine());
	}

	IEnumerator playRoutine(){
		yield return new WaitForSeconds(1f);
		if(!PlayerPrefs.HasKey("levelNumber")){
			PlayerPrefs.SetInt("loadLevel",1);
		PlayerPrefs.SetInt("levelNumber",1);
		}
		Application.LoadLevel("Main") ;
	}

	IEnumerator tournamentRoutine(){
		yield return new WaitForSeconds(1f);
		Application.LoadLevel("TournamentSheet") ;
	}

	IEnumerator settingsRoutine(){
		yield return new WaitForSeconds(1f);
		Application.LoadLevel("Settings") ;
	}
}
