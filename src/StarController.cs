using UnityEngine;

/// <summary>
/// Makes a star or the goal text grow from nothing back to its own scale.
/// </summary>
public class StarController : MonoBehaviour {

	public float growTime = 0.3f;
	private Vector3 fullScale;
	private float t;
	private bool growing = false;

	void Awake () {
		fullScale = transform.localScale;
	}

	public void startGrow(){
		t = 0;
		growing = true;
		transform.localScale = Vector3.zero;
	}

	// Update is called once per frame
	void Update () {
		if(growing){
			t += Time.deltaTime;
			transform.localScale = Vector3.Lerp(Vector3.zero, fullScale, t / growTime);
			growing = t < growTime;
		}
	}
}
