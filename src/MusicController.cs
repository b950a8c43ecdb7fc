using UnityEngine;

public class MusicController : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Untagged until Start, so the check below sees only an older instance, not itself.
		tag = "Untagged";
		if(GameObject.FindGameObjectsWithTag("music").Length<1){
			DontDestroyOnLoad(gameObject);
			audio.Play();
		}
		else{
				Destroy(gameObject);
		}

	}
	
	void Start(){
		tag = "music";
	}
	// Update is called once per frame
	void Update () {
	if (GameObject.FindGameObjectsWithTag("backgroundSound").Length > 0){
		Destroy (gameObject);
	}
	audio.volume = PlayerPrefs.GetFloat("volume");
	}
}
