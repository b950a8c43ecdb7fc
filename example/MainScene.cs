using UnityEngine;

/// <summary>
/// Does the engine's part for the Main scene: builds the objects the scene holds, with the values
/// its inspector sets, on the 5 x 5 grid, and feeds touches as a finger would.
/// </summary>
public class MainScene {
	public GameObject camera;
	public StageGenerator grid;
	public GameController game;
	public PlayerController player;
	public BallController ball;
	public GameObject keep;

	/// <summary>
	/// A player, the ball and the Keep on one row, at these columns.
	/// </summary>
	public MainScene(int playerColumn, int ballColumn, int keepColumn, int row) {
		camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		grid = camera.AddComponent<StageGenerator>();
		// StageGenerator sizes the grid in its Awake; everything else is placed from it.
		Host.Frame();

		game = camera.AddComponent<GameController>();
		game.passes = Label("Passes");
		game.level = Label("Level");
		game.stage = Label("Stage");
		game.panelGameBtns = new GameObject("Game Buttons").transform;
		game.panelWinBtns = Panel("Win Buttons", new Vector3(-1000, -1000, 0));
		game.panelGoal = Panel("Goal", new Vector3(0, 1000, 0));
		game.panelTarget = new GameObject("Goal Target").transform;
		game.fakeBanner = Panel("Banner", new Vector3(0, -1000, 0));
		game.stars = new GameObject[3];
		for(int i = 0; i < 3; i++) {
			game.stars[i] = new GameObject("Star " + (i + 1));
			game.stars[i].AddComponent<UISprite>().spriteName = "game_star";
			game.stars[i].AddComponent<StarController>();
			game.stars[i].AddComponent<AudioSource>();
		}
		game.goalText = new GameObject("Goal Text");
		game.goalText.AddComponent<StarController>();

		player = Place("Player", "Player", playerColumn, row, 0.8f, 0.8f).AddComponent<PlayerController>();
		player.playerSpeed = 2;
		player.flySpeed = 8;
		player.gameObject.AddComponent<AudioSource>();
		ball = Place("Ball", "Ball", ballColumn, row, 0.8f, 0.8f).AddComponent<BallController>();
		ball.ballSpeed = 4;
		ball.flySpeed = 10;
		ball.transform.localScale = new Vector3(grid.cameraUnit, grid.cameraUnit, 1);
		ball.gameObject.AddComponent<AudioSource>();
		keep = Place("Keep", "Keep", keepColumn, row, 0.8f, 0.8f);
		Place("Wall up", "Wall", 2, 5, 5, 1);
		Place("Wall down", "Wall", 2, -1, 5, 1);
		Place("Wall left", "Wall", -1, 2, 1, 5);
		Place("Wall right", "Wall", 5, 2, 1, 5);
	}

	/// <summary>
	/// An object with a trigger of width x height cells at a cell of the grid; the cells outside
	/// the grid run on from -1 and 5.
	/// </summary>
	public GameObject Place(string name, string tag, float column, float row, float width, float height) {
		GameObject o = new GameObject(name);
		o.tag = tag;
		o.transform.position = World(column, row);
		o.AddComponent<Collider2D>().size = new Vector2(width * grid.cameraUnit, height * grid.cameraUnit);
		return o;
	}

	/// <summary>
	/// The centre of a cell in world units, at z 0.
	/// </summary>
	public Vector3 World(float column, float row) {
		Vector3 p = camera.camera.ScreenToWorldPoint(ScreenPoint(column, row));
		return new Vector3(p.x, p.y, 0);
	}

	/// <summary>
	/// The centre of a cell in screen pixels: the bottom row starts 1.37 cells up, where the ball's
	/// wall hops land.
	/// </summary>
	public Vector3 ScreenPoint(float column, float row) {
		return new Vector3((column + 0.5f) * grid.pixelUnit, (row + 0.5f + 1.37f) * grid.pixelUnit, 0);
	}

	/// <summary>
	/// Presses on the target, releases (dx, dy) cells away on the next frame, and runs frames until
	/// nothing moves.
	/// </summary>
	public void Swipe(Transform target, float dx, float dy) {
		Vector3 corner = World(0, 0);
		float column = (target.position.x - corner.x) / grid.cameraUnit;
		float row = (target.position.y - corner.y) / grid.cameraUnit;
		Host.MouseDown(ScreenPoint(column, row));
		Host.Frame();
		Host.MouseUp(ScreenPoint(column + dx, row + dy));
		Host.Frame();
		Settle();
	}

	public void Settle() {
		for(int i = 0; i < 1000; i++) {
			Vector3 playerAt = player.transform.position;
			Vector3 ballAt = ball.transform.position;
			Host.Frame();
			if(playerAt == player.transform.position && ballAt == ball.transform.position && !game.playerMoving && !game.ballMoving) {
				return;
			}
		}
	}

	GameObject Label(string name) {
		GameObject o = new GameObject(name);
		o.AddComponent<UILabel>();
		return o;
	}

	Transform Panel(string name, Vector3 position) {
		Transform t = new GameObject(name).transform;
		t.localPosition = position;
		return t;
	}
}
