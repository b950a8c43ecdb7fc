// Stand-in for the UI kit NGUI: a label's text and a sprite's name, drawn nowhere.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
}

public class UISprite : MonoBehaviour {
	public string spriteName;
}
