/*
 * Tests for the landing, menu and stage controllers, driven frame by frame through Host. Each test
 * builds its objects, steps frames, then checks the loaded level, the stored PlayerPrefs and
 * object positions. Most stage tests start from GameTests.Stage and move pieces with the scene's
 * Place, World, Swipe and Settle helpers.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the game rests on.
/// </summary>
public class RuleTests {

	/// <summary>
	/// xUnit builds a new instance for each test, so resetting Host here clears the shared state
	/// one test leaves behind, and sets the same screen size for every run.
	/// </summary>
	public RuleTests() {
		Host.Reset();
		Host.SetScreen(722, 1280);
	}

	[Fact]
	public void LandingWithoutAShirtLoadsSelectTeam() {
		// No PlayerTshirt key is set, so the first frame sends the player to team selection.
		new GameObject("Landing").AddComponent<LandingController>();
		Host.Frame();
		Assert.Equal("SelectTeam", Application.loadedLevelName);
	}

	[Fact]
	public void LandingButtonsAndEscape() {
		// With a shirt stored, the landing screen stays loaded, and the stored score is the value
		// rank() must submit.
		PlayerPrefs.SetInt("PlayerTshirt", 1);
		PlayerPrefs.SetInt("gameScore", 1250);
		LandingController landing = new GameObject("Landing").AddComponent<LandingController>();
		Host.Frame();
		landing.like();
		Assert.Equal("market://details?id=com.melraria.gogofootball", Host.openedURL);
		landing.rank();
		Assert.True(GooglePlayGames.PlayGamesPlatform.activated);
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(new long[] { 1250 }, Social.scores["LEADERBOARD_ID_PLACEHOLDER"]);
		Host.KeyDown(KeyCode.Escape);
		Host.Frame();
		Assert.True(Host.quit);
		landing.settings();
		// Settings is only checked after 50 frames, so the level may load some frames after the
		// button is pressed.
		GameTests.Frames(50);
		Assert.Equal("Settings", Application.loadedLevelName);

		landing = new GameObject("Landing").AddComponent<LandingController>();
		Host.Frame();
		landing.tournament();
		GameTests.Frames(50);
		Assert.Equal("TournamentSheet", Application.loadedLevelName);
	}

	[Fact]
	public void MenuNeedsThirteenStarsAndResumesTheStoredStage() {
		// Four stages at three stars each make 12, one short of the thirteen needed, so
		// levelCleared1 must stay unset while play() still resumes stage 7.
		PlayerPrefs.SetInt("levelNumber", 1);
		PlayerPrefs.SetInt("loadLevel", 7);
		for(int j = 1; j <= 4; j++) {
			PlayerPrefs.SetInt("stars1-" + j, 3);
		}
		MenuController menu = new GameObject("Menu").AddComponent<MenuController>();
		Host.Frame();
		Assert.False(PlayerPrefs.HasKey("levelCleared1"));
		menu.play();
		Host.Frame();
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Equal(7, PlayerPrefs.GetInt("loadLevel"));
	}

	[Fact]
	public void BannerStaysHiddenBeforeTheLastStage() {
		MainScene scene = GameTests.Stage(0, 2, 4, 2);
		// Stage 9 of 10 is not the last stage, so the banner has to stay parked at y = -1000.
		PlayerPrefs.SetInt("levelNumber", 10);
		PlayerPrefs.SetInt("loadLevel", 9);
		Host.Frame();
		GameTests.Near(new Vector3(0, -1000, 0), scene.game.fakeBanner.localPosition);
	}

	[Fact]
	public void ShortSwipeOrSwipeWhileTheBallMovesCountsNoPass() {
		MainScene scene = GameTests.Stage(0, 2, 4, 2);
		Host.Frame();
		// A quarter-cell swipe is too short to count as a pass; the second swipe is made while the
		// ball is already moving.
		scene.Swipe(scene.player.transform, 0.25f, 0);
		Assert.Equal(0, scene.game.numPasses);
		scene.ball.direction = 3;
		Host.Frame();
		scene.Swipe(scene.player.transform, 0, 1);
		Assert.Equal(0, scene.game.numPasses);
		// A null label text is treated as empty, so the label may be either null or empty and the
		// check still passes.
		Assert.Equal("", scene.game.passes.GetComponent<UILabel>().text ?? "");
	}

	[Fact]
	public void PlayerSnapsBackFromAWallToItsCheckpointAndFromABlockedBall() {
		MainScene scene = GameTests.Stage(1, 2, 4, 2);
		GameObject checkPoint = scene.Place("CheckPoint", "CheckPoint", 1, 3, 0.2f, 0.2f);
		GameObject sensor = scene.Place("Sensor", "CollisionTester", 2.3f, 2, 0.5f, 0.8f);
		// Type 1 makes the sensor act as a wall; the player walks into it and must end at the
		// checkpoint with direction 0.
		sensor.AddComponent<CollisionTester>().type = 1;
		Vector3 ballStart = scene.ball.transform.position;
		scene.Swipe(scene.player.transform, 0, 1);
		GameTests.Near(checkPoint.transform.position, scene.player.transform.position);
		Assert.Equal(0, scene.player.direction);

		scene.player.transform.position = scene.World(1, 2);
		// Both the position and lastPosition are set to cell (1,2), so that cell is where the
		// player must snap back to.
		scene.player.lastPosition = scene.World(1, 2);
		scene.Swipe(scene.player.transform, 1, 0);
		GameTests.Near(scene.World(1, 2), scene.player.transform.position);
		GameTests.Near(ballStart, scene.ball.transform.position);
		Assert.Equal(0, scene.ball.direction);
		// Both swipes are counted as passes even though each move was undone.
		Assert.Equal(2, scene.game.numPasses);
	}

	[Theory]
	[InlineData("Enemy", 0)]
	[InlineData("Player", -5)]
	public void BallRunningIntoAnEnemyOrAStandingPlayerGoesBackToItsCheckpoint(string blocker, float z) {
		MainScene scene = GameTests.Stage(0, 2, 4, 2);
		scene.keep.transform.position = scene.World(4, 4);
		GameObject checkPoint = scene.Place("CheckPoint", "CheckPoint", 3, 2, 0.2f, 0.2f);
		GameObject other = scene.Place(blocker, blocker, 4, 2, 0.8f, 0.8f);
		if(blocker == "Player") {
			// The blocking player only gets a PlayerController and an AudioSource. The ball is
			// expected back at the checkpoint with z = -5, where an enemy leaves it at z = 0.
			other.AddComponent<PlayerController>();
			other.AddComponent<AudioSource>();
		}
		Host.Frame();
		scene.ball.direction = 3;
		scene.Settle();
		Assert.Equal(0, scene.ball.direction);
		GameTests.Near(new Vector3(checkPoint.transform.position.x, checkPoint.transform.position.y, z), scene.ball.transform.position);
	}

	[Theory]
	[InlineData(12, 0, 3, 3)]
	[InlineData(13, 0, 2, 2)]
	[InlineData(20, 2, 2, 2)]
	[InlineData(21, 0, 1, 1)]
	[InlineData(21, 3, 1, 3)]
	[InlineData(12, 2, 3, 3)]
	public void StarsByPassesAndOnlyABetterResultIsStored(int passes, int stored, int earned, int kept) {
		// The cases give 3 stars for 12 passes, 2 for 13 to 20 and 1 for 21. A stored 3 stays when
		// only 1 is earned, and a stored 2 is raised to 3.
		MainScene scene = GameTests.Stage(0, 2, 4, 2);
		if(stored > 0) {
			PlayerPrefs.SetInt("stars1-1", stored);
		}
		Host.Frame();
		scene.game.numPasses = passes;
		scene.player.direction = 3;
		scene.Settle();
		GameTests.Frames(50);
		Assert.Equal(kept, PlayerPrefs.GetInt("stars1-1"));
		for(int i = 0; i < 3; i++) {
			Assert.Equal(i < earned ? "game_star_pass" : "game_star", scene.game.stars[i].GetComponent<UISprite>().spriteName);
			// Only earned stars switch sprites and play their sound.
			Assert.Equal(i < earned, scene.game.stars[i].audio.isPlaying);
		}
	}

	[Theory]
	[InlineData(14, "Menu2")]
	[InlineData(15, "TournamentSheet")]
	public void NextButtonOnTheLastStageNeedsFifteenStars(int stars, string level) {
		MainScene scene = GameTests.Stage(0, 2, 4, 2);
		PlayerPrefs.SetInt("loadLevel", 10);
		// Seven stages at two stars each make 14; stage 10 then adds stars - 14, which is 0 or 1,
		// for a total of 14 or 15.
		for(int j = 1; j <= 7; j++) {
			PlayerPrefs.SetInt("stars1-" + j, 2);
		}
		PlayerPrefs.SetInt("stars1-10", stars - 14);
		scene.game.nextButton();
		Host.Frame();
		Assert.Equal(level, Application.loadedLevelName);
		Assert.Equal(stars >= 15, PlayerPrefs.HasKey("levelCleared1"));
	}

	[Fact]
	public void OtherStageButtonsAndEscape() {
		MainScene scene = GameTests.Stage(0, 2, 4, 2);
		Host.KeyDown(KeyCode.Escape);
		Host.Frame();
		Assert.Equal("Menu2", Application.loadedLevelName);
		scene.game.replayButton();
		Host.Frame();
		Assert.Equal("Main", Application.loadedLevelName);
		scene.game.tournamentButton();
		Host.Frame();
		Assert.Equal("Menu2", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("Collider up", 2, 5, 2, 4.6f, 2, 0)]
	[InlineData("Collider down", 2, -1, 2, -0.6f, 2, 4)]
	[InlineData("Collider left", -1, 2, -0.6f, 2, 4, 2)]
	[InlineData("Collider right", 5, 2, 4.6f, 2, 0, 2)]
	public void SensorTouchingAColliderWallMovesToTheFarEdge(string wall, float wallColumn, float wallRow, float column, float row, float toColumn, float toRow) {
		MainScene scene = GameTests.Stage(0, 2, 4, 2);
		// A sensor that overlaps a wall is moved to the opposite edge. For example, the wall at
		// row 5 catches the sensor at row 4.6 and sends it to row 0.
		scene.Place(wall, "ColliderWall", wallColumn, wallRow, 1, 1);
		GameObject sensor = scene.Place("Sensor", "CollisionTester", column, row, 0.5f, 0.5f);
		sensor.AddComponent<CollisionTester>();
		Host.Frame();
		GameTests.Near(scene.World(toColumn, toRow), sensor.transform.position);
	}

	[Fact]
	public void FirstBallVariantMovesToFixedPlacesAndFliesThroughTheTopWall() {
		MainScene scene = GameTests.Stage(0, 2, 4, 2);
		new GameObject("Win").AddComponent<GUIText>().tag = "Respawn";
		BallController1 down = scene.Place("Ball 1", "Untagged", 1, 0, 0.8f, 0.8f).AddComponent<BallController1>();
		BallController1 up = scene.Place("Ball 2", "Untagged", 3, 4, 0.8f, 0.8f).AddComponent<BallController1>();
		// A ball resting on an enemy, which has no PlayerController.
		scene.Place("Ball 3", "Untagged", 2, 0, 0.8f, 0.8f).AddComponent<BallController1>();
		// The enemy shares cell (2,0) with Ball 3, so that ball rests on a piece without a
		// PlayerController.
		scene.Place("Enemy", "Enemy", 2, 0, 0.8f, 0.8f);
		Host.Frame();
		down.direction = 4;
		up.direction = 2;
		GameTests.Until(() => up.fly);
		// The downward ball stops at y = 1 and keeps its x.
		GameTests.Near(new Vector3(scene.World(1, 0).x, 1, 0), down.transform.position);
		Vector3 at = up.transform.position;
		// Once fly is seen, the ball holds its place at scale 2.96 for 49 more frames; on the next
		// frame fly clears, the scale returns to one and t goes back to 0.
		GameTests.Frames(49);
		Assert.True(up.fly);
		GameTests.Near(at, up.transform.position);
		GameTests.Near(new Vector3(2.96f, 2.96f, 2.96f), up.transform.localScale);
		Host.Frame();
		Assert.False(up.fly);
		GameTests.Near(Vector3.one, up.transform.localScale);
		Assert.Equal(0, up.t);
	}
}
