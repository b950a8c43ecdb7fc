using UnityEngine;
using Xunit;

// The stand-in engine is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game does, on scenes built as the example builds them.
/// </summary>
public class GameTests {

	/// <summary>
	/// xUnit makes a new instance for each test, so this reset runs before every test. A
	/// 722-pixel-wide screen gives StageGenerator a pixelUnit of (722 - 2) / 5 = 144.
	/// </summary>
	public GameTests() {
		Host.Reset();
		Host.SetScreen(722, 1280);
	}

	// What the Landing screen and its Play button store before Main is loaded.
	internal static MainScene Stage(int playerColumn, int ballColumn, int keepColumn, int row) {
		// These must be stored before the frame that runs GameController's Start. MainScene's
		// constructor runs only one frame, before GameController is added.
		PlayerPrefs.SetFloat("speed", 1.25f);
		PlayerPrefs.SetInt("levelNumber", 1);
		PlayerPrefs.SetInt("loadLevel", 1);
		return new MainScene(playerColumn, ballColumn, keepColumn, row);
	}

	internal static void Frames(int n) {
		for(int i = 0; i < n; i++) {
			Host.Frame();
		}
	}

	// Runs frames until the condition holds, failing after 500 frames.
	internal static void Until(System.Func<bool> condition) {
		// The condition is checked before each frame, so a condition that already holds runs no
		// frame at all. At most 500 frames run before the assert fails.
		for(int i = 0; !condition(); i++) {
			Assert.True(i < 500, "timed out");
			Host.Frame();
		}
	}

	/// <summary>
	/// A squared distance under 1e-6 allows about 0.001 units, looser than Vector3's own ==, which
	/// allows 1e-5.
	/// </summary>
	internal static void Near(Vector3 expected, Vector3 actual) {
		Vector3 d = expected - actual;
		Assert.True(d.x * d.x + d.y * d.y + d.z * d.z < 1e-6f, expected + " != " + actual);
	}

	[Fact]
	public void LandingStoresTheSettingsAndPlaysMainAfterASecond() {
		PlayerPrefs.SetInt("PlayerTshirt", 1);
		LandingController landing = new GameObject("Landing").AddComponent<LandingController>();
		Host.Frame();
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("volume"));
		Assert.Equal(1.25f, PlayerPrefs.GetFloat("speed"));
		Assert.Null(Application.loadedLevelName);
		landing.play();
		// At 0.02 s a frame, 49 frames after play() are not yet a second, and the 50th reaches it.
		// A level load asked for during a frame takes effect at that frame's end.
		Frames(49);
		Assert.Null(Application.loadedLevelName);
		Host.Frame();
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("levelNumber"));
		Assert.Equal(1, PlayerPrefs.GetInt("loadLevel"));
	}

	[Fact]
	public void MenuTotalsTheScoreAsksForAdsAndClearsTheLevel() {
		PlayerPrefs.SetInt("levelNumber", 2);
		PlayerPrefs.SetInt("landingScore", 2);
		for(int j = 1; j <= 4; j++) {
			PlayerPrefs.SetInt("stars2-" + j, 3);
		}
		PlayerPrefs.SetInt("stars2-5", 1);
		PlayerPrefs.SetInt("stars1-1", 2);
		MenuController menu = new GameObject("Menu").AddComponent<MenuController>();
		Host.Frame();
		Assert.Equal(150 + 1000, PlayerPrefs.GetInt("gameScore"));
		Assert.Equal(1, AdvertisementHandler.adsAsked);
		Assert.Equal(1, PlayerPrefs.GetInt("levelCleared2"));
		// Host.Frame clears the key when it ends, so Escape counts for this one frame only.
		Host.KeyDown(KeyCode.Escape);
		Host.Frame();
		Assert.Equal("TournamentSheet", Application.loadedLevelName);
		menu.play();
		Host.Frame();
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("loadLevel"));
	}

	[Fact]
	public void StageStartShowsLevelStageScoreAndTheLastStagesBanner() {
		PlayerPrefs.SetInt("stars3-4", 2);
		MainScene scene = Stage(0, 2, 4, 2);
		// These overwrite the values Stage stored, but before the first frame, so the labels read
		// 10.
		PlayerPrefs.SetInt("levelNumber", 10);
		PlayerPrefs.SetInt("loadLevel", 10);
		Host.Frame();
		Assert.Equal(20, PlayerPrefs.GetInt("gameScore"));
		Assert.Equal("LEVEL : 10", scene.game.level.GetComponent<UILabel>().text);
		Assert.Equal("STAGE : 10", scene.game.stage.GetComponent<UILabel>().text);
		Near(Vector3.zero, scene.game.fakeBanner.localPosition);
	}

	[Theory]
	[InlineData(-1, 0, 1)]
	[InlineData(0, 1, 2)]
	[InlineData(1, 0, 3)]
	[InlineData(0, -1, 4)]
	public void SwipeSetsTheDirectionAndCountsAPass(int dx, int dy, int direction) {
		MainScene scene = Stage(1, 2, 4, 2);
		Host.Frame();
		// ScreenPoint(1, 2) is (1.5 × 144, 3.87 × 144) = (216, 557.28) pixels. The release lands
		// one cell away, and each inline row pairs one step with its expected direction.
		Host.MouseDown(scene.ScreenPoint(1, 2));
		Host.Frame();
		Host.MouseUp(scene.ScreenPoint(1 + dx, 2 + dy));
		Host.Frame();
		Assert.Equal(direction, scene.player.direction);
		Assert.Equal(1, scene.game.numPasses);
		Assert.Equal("PASSES - 1", scene.game.passes.GetComponent<UILabel>().text);
	}

	[Fact]
	public void PlayerPassesTheBallAndFliesToItsCheckpoint() {
		MainScene scene = Stage(0, 2, 4, 2);
		Host.Frame();
		Vector3 ballStart = scene.ball.transform.position;
		scene.player.direction = 3;
		Until(() => scene.ball.direction != 0);
		Assert.Equal(3, scene.ball.direction);
		Assert.Equal(0, scene.player.direction);
		Assert.True(scene.player.audio.isPlaying);
		scene.Settle();
		Near(ballStart, scene.player.transform.position);
	}

	[Fact]
	public void BallHopsThroughTheTopWallAndLandsOnTheBottomRow() {
		MainScene scene = Stage(2, 4, 0, 2);
		// Positions are moved before the first frame, so no trigger has fired at the Stage
		// positions.
		scene.player.transform.position = scene.World(2, 2);
		scene.ball.transform.position = scene.World(2, 4);
		scene.keep.transform.position = scene.World(2, 0);
		Host.Frame();
		scene.player.direction = 2;
		Until(() => scene.ball.fly);
		Assert.False(scene.ball.collider2D.enabled);
		Frames(24);
		Assert.True(scene.ball.fly);
		Host.Frame();
		Assert.False(scene.ball.fly);
		// Only x and y are compared, because the ball's z may differ from the Keep's.
		Near(scene.World(2, 0), new Vector3(scene.ball.transform.position.x, scene.ball.transform.position.y, 0));
		Near(new Vector3(scene.grid.cameraUnit, scene.grid.cameraUnit, 1), scene.ball.transform.localScale);
		Assert.True(scene.ball.collider2D.enabled);
		Host.Frame();
		Assert.True(scene.game.goaled);
	}

	[Fact]
	public void GoalStoresStarsAndRevealsThem() {
		MainScene scene = Stage(0, 2, 4, 2);
		// StarController records its full scale in Awake, so this scale must be set before the
		// first frame. The last check expects the star to grow back to (2, 2, 1).
		scene.game.stars[0].transform.localScale = new Vector3(2, 2, 1);
		Host.Frame();
		scene.player.direction = 3;
		Until(() => scene.game.goaled);
		Assert.Equal(3, PlayerPrefs.GetInt("stars1-1"));
		Near(scene.keep.transform.position, new Vector3(scene.ball.transform.position.x, scene.ball.transform.position.y, 0));
		Assert.True(scene.ball.audio.isPlaying);
		// growTime is 0.3 s, which is 15 frames. Twenty frames later the first star is expected to
		// be growing, but not yet at its full scale.
		Assert.InRange(scene.game.goalText.transform.localScale.x, 0, 0.1f);
		Frames(20);
		Assert.InRange(scene.game.stars[0].transform.localScale.x, 0.1f, 1.9f);
		Near(Vector3.zero, scene.game.panelWinBtns.localPosition);
		Frames(100);
		for(int i = 0; i < 3; i++) {
			Assert.Equal("game_star_pass", scene.game.stars[i].GetComponent<UISprite>().spriteName);
			Assert.True(scene.game.stars[i].audio.isPlaying);
		}
		Near(new Vector3(2, 2, 1), scene.game.stars[0].transform.localScale);
		Near(Vector3.one, scene.game.goalText.transform.localScale);
	}

	[Fact]
	public void NextButtonGoesToTheNextStage() {
		MainScene scene = Stage(0, 2, 4, 2);
		Host.Frame();
		scene.game.nextButton();
		Host.Frame();
		Assert.Equal(2, PlayerPrefs.GetInt("loadLevel"));
		Assert.Equal("Main", Application.loadedLevelName);
	}

	[Fact]
	public void SensorBlocksTheBallsSideAndSendsItToItsCheckpoint() {
		MainScene scene = Stage(0, 2, 4, 2);
		GameObject checkPoint = scene.Place("CheckPoint", "CheckPoint", 3, 2, 0.2f, 0.2f);
		// The sensor's trigger is 0.5 by 0.8 cells, centred a third of a cell right of the
		// checkpoint.
		GameObject sensor = scene.Place("Sensor", "CollisionTester", 3.3f, 2, 0.5f, 0.8f);
		sensor.AddComponent<CollisionTester>().type = 1;
		Host.Frame();
		scene.ball.direction = 3;
		scene.Settle();
		Assert.Equal(0, scene.ball.direction);
		Near(new Vector3(checkPoint.transform.position.x, checkPoint.transform.position.y, -5), scene.ball.transform.position);
		Assert.False(scene.ball.freeRight);
		// Once the sensor moves out of overlap, the next frame's Triggers sends OnTriggerExit2D to
		// both objects.
		sensor.transform.position = scene.World(3, 4);
		Host.Frame();
		Assert.True(scene.ball.freeRight);
	}

	[Fact]
	public void MusicSurvivesSceneLoadsAndALaterOneGoes() {
		PlayerPrefs.SetFloat("volume", 0.3f);
		GameObject music = new GameObject("Music");
		music.AddComponent<AudioSource>();
		music.AddComponent<MusicController>();
		Host.Frame();
		// At this frame's end, every object not marked by DontDestroyOnLoad is removed.
		Application.LoadLevel("Main");
		Host.Frame();
		GameObject later = new GameObject("Music");
		later.AddComponent<AudioSource>();
		later.AddComponent<MusicController>();
		Host.Frame();
		Assert.True(music);
		Assert.True(music.audio.isPlaying);
		Assert.Equal(0.3f, music.audio.volume);
		Assert.False(later);
		// The test expects the music object to be gone after one frame once an object with this
		// tag exists.
		new GameObject("Background").tag = "backgroundSound";
		Host.Frame();
		Assert.False(music);
	}

	[Fact]
	public void BallVariantsRunAndShowTheWinText() {
		MainScene scene = Stage(0, 2, 4, 2);
		GUIText winText = new GameObject("Win").AddComponent<GUIText>();
		winText.tag = "Respawn";
		scene.player.transform.position = scene.World(0, 0);
		BallController1 ball1 = scene.Place("Ball 1", "Ball", 2, 0, 0.8f, 0.8f).AddComponent<BallController1>();
		scene.Place("Keep 1", "Keep", 4, 0, 0.8f, 0.8f);
		Host.Frame();
		scene.player.direction = 3;
		Until(() => ball1.direction != 0);
		Vector3 before = ball1.transform.position;
		Host.Frame();
		// The last argument compares to four decimal places, so it checks a step of 0.04 units in
		// one frame.
		Assert.Equal(0.04f, ball1.transform.position.x - before.x, 4);
		Frames(100);
		Assert.Equal("YOU WIN", winText.text);

		winText.text = "";
		// This ball is left Untagged and placed in the top row, above the second Keep, with its
		// speeds set here.
		BallController2 ball2 = scene.Place("Ball 2", "Untagged", 1, 4, 0.8f, 0.8f).AddComponent<BallController2>();
		ball2.ballSpeed = 5;
		ball2.flySpeed = 10;
		scene.Place("Keep 2", "Keep", 1, 0, 0.8f, 0.8f);
		Host.Frame();
		ball2.direction = 2;
		Frames(100);
		Assert.Equal("YOU WIN", winText.text);
		Near(new Vector3(scene.grid.cameraUnit, scene.grid.cameraUnit, 1), ball2.transform.localScale);
	}
}
