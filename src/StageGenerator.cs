using UnityEngine;

/// <summary>
/// Sits on the main camera object and sizes the 5 x 5 grid for the screen, for the balls' wall
/// hops.
/// </summary>
public class StageGenerator : MonoBehaviour {

	// Screen pixels per cell, the same unit as CollisionTester's (Screen.width-2) / 5.
	public float pixelUnit;
	// The size of one cell in world units, from the camera.
	public float cameraUnit;

	// Set in Awake, before any ball can hop.
	void Awake () {
		pixelUnit = (Screen.width-2) / 5;
		cameraUnit = camera.ScreenToWorldPoint(new Vector3(pixelUnit, 0, 0)).x - camera.ScreenToWorldPoint(Vector3.zero).x;
	}
}
