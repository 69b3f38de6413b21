/*
 * xUnit tests that play the game through Host.Play, as typed lines would, and then check object
 * state, the labels and textures in GUI.drawn, the prefs file and the console output captured in a
 * StringWriter. Every test begins with Engine.Start, which reloads prefs and destroys every
 * object. Frame counts in the tests use the stub's fixed step of 1/64 second, so 64 frames are one
 * second.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameTests {
	StringWriter output = new StringWriter();

	/// <summary>
	/// prefs.txt is deleted first, so Engine.Start loads empty prefs unless a test saves some
	/// before it plays.
	/// </summary>
	public GameTests() {
		File.Delete("prefs.txt");
		Console.SetOut(output);
	}

	static void Play(string scene, params string[] lines) {
		Engine.Start(scene);
		foreach (var line in lines) Host.Play(line);
	}

	/// <summary>
	/// Clicking at (600, 150) on the first title frame hits the play button, which loads the main
	/// game at the end of that frame; the given lines then play in the game scene.
	/// </summary>
	static void Drive(params string[] lines) => Play("Title Scene", new[] { "click 600 150" }.Concat(lines).ToArray());
	/// <summary>
	/// Counts matches over everything printed since the test began, with the text read as a regular
	/// expression.
	/// </summary>
	int Count(string text) => Regex.Matches(output.ToString(), text).Count;
	/// <summary>
	/// GameObject.Find returns only active objects, so this throws when the named object is missing
	/// or hidden.
	/// </summary>
	static T Find<T>(string name) where T : Component => (T)GameObject.Find(name).GetComponent(typeof(T));
	static GameController Game => Find<GameController>("GameController");
	static PlayerControl Player => Find<PlayerControl>("Player");
	static string Score => Find<GUIText>("Score").text;
	static Vector3 Position => Player.transform.position;

	/// <summary>
	/// Placing a new traffic car on the player makes their 2 by 4 boxes overlap, so the next
	/// frame's Contacts sends OnCollisionEnter to both.
	/// </summary>
	static void HitACar() {
		Game.AddOtherTrafficCar();
		((Transform)Game.traffic[Game.traffic.Count - 1]).position = Position;
	}

	[Fact]
	public void PlayDrawsLoadingAndLoadsTheGame() {
		Drive();
		Assert.Contains(GUI.drawn, d => d.EndsWith(" loading"));
		Assert.Equal("Main Game Scene", Application.loadedLevelName);
	}

	[Fact]
	public void MoreGamesShowsAnInterstitial() {
		Play("Title Scene", "", "click 600 300");
		Assert.Equal(2, Count("interstitial shown"));
		Assert.Equal("Title Scene", Application.loadedLevelName);
	}

	[Fact]
	public void MusicButtonSavesMuteAndPausesOrPlays() {
		Play("Title Scene", "", "click 800 540");
		Assert.Equal("mute=1", File.ReadAllText("prefs.txt").Trim());
		Assert.False(Find<AudioSource>("Music").isPlaying);
		Host.Play("click 800 540");
		Assert.Equal("mute=0", File.ReadAllText("prefs.txt").Trim());
		Assert.True(Find<AudioSource>("Music").isPlaying);
	}

	[Fact]
	public void SavedMuteIsReadWhenTheTitleOpensAfterARestart() {
		Play("Title Scene", "", "click 800 540");
		// Starting again reloads prefs.txt, as a restart of the program would.
		Play("Title Scene", "");
		Assert.False(Find<AudioSource>("Music").isPlaying);
	}

	[Fact]
	public void MusicOutlivesScenesAndOnlyTheFirstCopyStays() {
		// Drifting right for 30 frames ends the run, 256 frames reach Game Over, and the click at
		// (90, 520) goes home, so the music object has lived through three scene loads.
		Drive("30 d", "256", "click 90 520", "");
		Assert.Equal("Title Scene", Application.loadedLevelName);
		Assert.Equal(1, Count("Heyzap: started"));
		Assert.Equal(2, Count("interstitial shown"));
		Assert.Single(Engine.all, o => o.name == "Music");
		Assert.True(Find<AudioSource>("Music").isPlaying);
	}

	[Fact]
	public void GameOverShowsAdBlinksScoreAndOffersItsButtons() {
		// The values are saved before Play because Engine.Start reads them back from the file.
		PlayerPrefs.SetInt("Score", 30);
		PlayerPrefs.SetInt("HighScore", 50);
		PlayerPrefs.Save();
		Play("Game Over Scene", "");
		Assert.Equal(1, Count("interstitial shown"));
		Assert.Contains("label (672, 80, 187, 166) 30", GUI.drawn);
		Assert.Contains("label (672, 213, 187, 166) 50", GUI.drawn);
		// 32 frames are half a second: the score label is hidden after one half-second and back
		// after the next, while the high score label stays.
		Host.Play("32");
		Assert.DoesNotContain("label (672, 80, 187, 166) 30", GUI.drawn);
		Assert.Contains("label (672, 213, 187, 166) 50", GUI.drawn);
		Host.Play("32");
		Assert.Contains("label (672, 80, 187, 166) 30", GUI.drawn);
		Host.Play("click 700 500");
		Assert.Equal(2, Count("interstitial shown"));
		Host.Play("click 600 350");
		Assert.Contains(GUI.drawn, d => d.EndsWith(" loading"));
		Assert.Equal("Main Game Scene", Application.loadedLevelName);
		Play("Game Over Scene", "", "click 90 520");
		Assert.Equal("Title Scene", Application.loadedLevelName);
	}

	[Fact]
	public void CarRunsTurnsWithKeysAndTiltAndTheCameraFollows() {
		Drive("64");
		// After 64 frames, one second, the car is 50 units ahead at the base speed.
		Assert.Equal(50, Position.z, 3);
		Assert.Equal(1, Player.GetComponent<AudioSource>().pitch, 3);
		Host.Play("16 d");
		Host.Play("");
		Assert.Equal(5, Position.x, 3);
		Assert.Equal(4, Player.transform.Find("Main Camera").position.x, 3);
		Host.Play("16 tilt -0.5");
		Assert.Equal(0, Position.x, 3);
		Host.Play("16 tilt 0.04");
		Assert.Equal(0, Position.x, 3);
	}

	[Fact]
	public void BoostRaisesSpeedToThreeTimesBaseWithFlamesAndCameraBack() {
		// Space is held through all 64 frames; the first frame without it drops the boost.
		Drive("64 space");
		Assert.Equal(150, Player.moveSpeed);
		Assert.True(Player.transform.Find("Flames").active);
		Assert.Equal(-4.56f, Player.transform.Find("Main Camera").localPosition.z);
		Assert.True(Player.GetComponent<AudioSource>().pitch > 1.9f);
		Host.Play("");
		Assert.True(Player.moveSpeed < 150);
		Assert.False(Player.transform.Find("Flames").active);
		Assert.Equal(-3.56f, Player.transform.Find("Main Camera").localPosition.z);
		Host.Play("touch");
		Assert.True(Player.transform.Find("Flames").active);
	}

	[Fact]
	public void CarsAppearAheadAndPassingOneScores() {
		Drive("130");
		// Exactly one car exists after 130 frames, spawned about 200 units ahead of the player.
		var car = Assert.IsType<Transform>(Assert.Single(Game.traffic));
		Assert.InRange(car.position.z - Position.z, 198, 201);
		Assert.InRange(car.GetComponent<OtherCarControl>().speed, 17.5f, 25);
		Assert.Equal(new[] { -6f, 6f }, Game.scenery.Cast<Transform>().Select(h => h.position.x));
		// Moving the car 21 units behind the player, off to the side so they don't touch, lets the
		// next frame count it as passed.
		car.position = Position + new Vector3(5, 0, -21);
		Host.Play("");
		Assert.Empty(Game.traffic);
		// Comparing with null uses the stub's Object operator, which treats destroyed objects as
		// null.
		Assert.True(car.gameObject == null);
		Assert.Equal("SCORE: 10", Score);
	}

	[Fact]
	public void EveryFifthLevelSpeedsUpAndSpawnsPickups() {
		Drive("");
		for (int i = 0; i < 4; i++) Game.AddOtherTrafficCar();
		foreach (Transform car in Game.traffic) car.position = Position + new Vector3(5, 0, -21);
		Host.Play("");
		// Four passed cars give 4 × 10 = 40 points, and the base speed goes from 50 to 52.5, five
		// percent more.
		Assert.Equal(52.5f, Player.baseSpeed, 3);
		Assert.Equal(5, Game.pickups.Count);
		Assert.All(Game.pickups.Cast<Transform>(), p => Assert.True(p.position.z >= Position.z + 199));
		Assert.Equal("SCORE: 40", Score);
	}

	[Fact]
	public void PickupsAreCollectedLeftBehindAndSpin() {
		Drive("");
		Game.SpawnPickups();
		var pickup = (Transform)Game.pickups[0];
		pickup.position = Position;
		Host.Play("");
		Assert.Empty(Game.pickups);
		Assert.True(pickup.gameObject == null);
		Assert.True(Game.GetComponent<AudioSource>().isPlaying);
		Assert.Equal("SCORE: 10", Score);
		Game.SpawnPickups();
		var star = (Transform)Game.pickups[0];
		Host.Play("");
		// A full turn per second at 1/64 second per frame gives 360 / 64 degrees after one frame.
		Assert.Equal(360 / 64f, star.rotation.eulerAngles.y, 3);
		star.position = Position + new Vector3(0, 0, -11);
		Host.Play("");
		Assert.Empty(Game.pickups);
	}

	[Fact]
	public void TerrainJumpsAheadAndHatsBehindGo() {
		Drive("270");
		// 270 frames carry the player past the first terrain, which has moved from 0 to 400, ahead
		// of the second at 200.
		Assert.Equal(400, Game.terrain1.position.z);
		Assert.Equal(200, Game.terrain2.position.z);
		var hats = Game.scenery.Count;
		var hat = (Transform)Game.scenery[0];
		hat.position = Position + new Vector3(6, 0, -21);
		Host.Play("");
		Assert.True(hat.gameObject == null);
		Assert.Equal(hats - 1, Game.scenery.Count);
	}

	[Fact]
	public void HittingACarEndsTheGame() {
		Drive("");
		HitACar();
		var camera = Player.transform.Find("Main Camera");
		Host.Play("");
		Assert.Equal(1, Count("stopping sound"));
		Assert.True(Player.GetComponent<AudioSource>().mute);
		Assert.True(Game.endCamera.active);
		Assert.Equal(camera.position.ToString(), Game.endCamera.position.ToString());
		Assert.True(Game.endCamera.GetComponent<AudioSource>().isPlaying);
		Assert.False(camera.active);
		Assert.NotEqual(0, Player.rigidbody.velocity.y);
		Assert.True(Player.transform.Find("Fire1").active);
		Host.Play("256");
		Assert.Equal("Game Over Scene", Application.loadedLevelName);
		var score = PlayerPrefs.GetInt("Score");
		// The file lists Score before HighScore, and both hold this run's score because no high
		// score was saved before.
		Assert.Equal(new[] { "Score=" + score, "HighScore=" + score }, File.ReadAllLines("prefs.txt"));
	}

	[Fact]
	public void ACrashEndsTheGameOnceHoweverManyContactsFollow() {
		Drive("");
		HitACar();
		// A second contact after the crash neither starts a second end sequence nor delays the
		// first: 256 frames plus one more reach Game Over, just as with a single crash.
		Host.Play("128");
		HitACar();
		Host.Play("128");
		Assert.Equal("Main Game Scene", Application.loadedLevelName);
		Host.Play("");
		Assert.Equal("Game Over Scene", Application.loadedLevelName);
		Assert.Equal(1, Count("stopping sound"));
	}

	[Fact]
	public void DriftingOffTheRoadEndsTheGameAndHighScoreOnlyRises() {
		PlayerPrefs.SetInt("HighScore", 5);
		PlayerPrefs.Save();
		Drive("");
		Game.AddScore(10);
		Host.Play("30 d");
		Assert.Equal(1, Count("stopping sound"));
		Host.Play("256");
		Assert.Equal("Game Over Scene", Application.loadedLevelName);
		// The second run scores 0, so the high score stays at 10 and does not fall.
		Drive("30 a", "256");
		Assert.Equal(0, PlayerPrefs.GetInt("Score"));
		Assert.Equal(10, PlayerPrefs.GetInt("HighScore"));
	}

	[Fact]
	public void PauseStopsTimeAndSoundAndShowsInstructions() {
		// The click at (50, 50) after 200 frames hits the pause button.
		Drive("200", "click 50 50");
		var z = Position.z;
		Host.Play("10");
		Assert.Equal(z, Position.z);
		// With timeScale 0, deltaTime is 0, so the player's rigidbody does not move.
		Assert.Equal(0, Time.timeScale);
		Assert.True(AudioListener.pause);
		Assert.True(Game.instructions.active);
		Host.Play("click 50 50");
		// One frame after the second click lets the car move again.
		Host.Play("");
		Assert.True(Position.z > z);
		Assert.False(AudioListener.pause);
		Assert.False(Game.instructions.active);
	}

	[Fact]
	public void ARunStartsWithMusicAndFittedInstructionsForThreeSeconds() {
		// Three seconds are 192 frames at 1/64 second, so the instructions are still shown after
		// the click frame and 191 more, and one further frame hides them.
		Drive("191");
		Assert.True(Find<AudioSource>("Score").isPlaying);
		Assert.Equal(40, Find<GUIText>("Score").fontSize);
		// The 1024 × 768 texture fitted to the 640-pixel screen height is 640 × 4/3 = 853.3 wide,
		// centred on the 960-pixel screen at (960 − 853.3) / 2 = 53.3.
		Assert.Equal("(53.3, 0, 853.3, 640)", Game.instructions.guiTexture.pixelInset.ToString());
		Assert.True(Game.instructions.active);
		Host.Play("");
		Assert.False(Game.instructions.active);
	}

	[Fact]
	public void TheEndCameraMovesWithTheAxes() {
		Drive("30 d");
		var start = Game.endCamera.position;
		Host.Play("10 d");
		Host.Play("5 w");
		// The end camera is expected to move one unit per frame along each held axis: 10 frames of
		// d give +10 in x and 5 frames of w give +5 in z.
		Assert.Equal(start.x + 10, Game.endCamera.position.x, 3);
		Assert.Equal(start.z + 5, Game.endCamera.position.z, 3);
	}
}
