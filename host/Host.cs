// Host program: builds the three scenes in code, as the editor's scene files would, and plays frames from typed input.
using System;
using System.Linq;
using UnityEngine;

public static class Host {
	/// <summary>
	/// Engine.Start loads the title scene, then each typed line is played until input ends, when
	/// ReadLine gives null.
	/// </summary>
	static void Main() {
		Engine.Start("Title Scene");
		for (string line; (line = Console.ReadLine()) != null; ) Play(line);
	}

	/// <summary>
	/// Words are read in turn: "click x y" queues a screen click, "touch" makes one touch and "tilt
	/// x" sets sideways acceleration. "show" asks for a printout, a number sets how many frames to
	/// run (the last number wins) and any other word is held as a key, so "30 d" runs 30 frames
	/// with d held.
	/// </summary>
	public static void Play(string line) {
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		bool show = false;
		// Keys, touches and tilt are reset for every line, so input lasts only for the frames of
		// the line that gives it.
		Input.keys.Clear();
		Input.touches = new Touch[0];
		iPhoneInput.acceleration = new Vector3(0, 0, 0);
		for (int i = 0; i < w.Length; i++) {
			// Engine.Frame clears the click at the end of each frame, so a click reaches only the
			// first frame of the line.
			if (w[i] == "click") Engine.click = new Vector3(float.Parse(w[++i]), float.Parse(w[++i]), 0);
			else if (w[i] == "touch") Input.touches = new Touch[1];
			else if (w[i] == "tilt") iPhoneInput.acceleration = new Vector3(float.Parse(w[++i]), 0, 0);
			else if (w[i] == "show") show = true;
			else if (int.TryParse(w[i], out var n)) frames = n;
			else Input.keys.Add(w[i]);
		}
		for (int i = 0; i < frames; i++) Engine.Frame();
		if (!show) return;
		Console.WriteLine("scene " + Application.loadedLevelName);
		// GUI.drawn holds only what the OnGUI calls of the last frame drew.
		GUI.drawn.ForEach(d => Console.WriteLine("  " + d));
		foreach (var o in Engine.all.Where(o => o.activeInHierarchy)) {
			var text = o.GetComponent(typeof(GUIText)) as GUIText;
			var sound = o.GetComponent(typeof(AudioSource)) as AudioSource;
			// A sound counts as playing only when the source plays, is not muted and the listener
			// is not paused.
			Console.WriteLine("  " + o.name + " " + o.transform.position + (text == null ? "" : " \"" + text.text + "\"")
				+ (sound == null ? "" : sound.isPlaying && !sound.mute && !AudioListener.pause ? " sound playing" : " sound silent"));
		}
	}

	/// <summary>
	/// When a parent is given, the coordinates are relative to it.
	/// </summary>
	static GameObject Make(string name, float x, float y, float z, Transform parent = null) {
		var g = new GameObject(name);
		if (parent != null) g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static Texture Blank(string name) => new Texture { name = name, width = 1024, height = 768 };

	/// <summary>
	/// Size is full width, height and length. The height is always 1 here, so the contact test in
	/// Engine needs the centres to be less than 1 apart vertically.
	/// </summary>
	static Collider Box(GameObject g, float width, float length) {
		var c = g.AddComponent<Collider>();
		c.size = new Vector3(width, 1, length);
		return c;
	}

	/// <summary>
	/// Taken out of Engine.all, the object gets no frame calls or contacts and is not destroyed by
	/// scene loads, so it serves as a template for Instantiate. Its copies are new GameObjects and
	/// join the scene list.
	/// </summary>
	static Transform Prefab(GameObject g) {
		Engine.all.Remove(g);
		return g.transform;
	}

	static Transform Car(string name) {
		var car = Make(name, 0, 0, 0);
		car.tag = "obstacle";
		car.AddComponent<OtherCarControl>();
		Box(car, 2, 4);
		return Prefab(car);
	}

	/// <summary>
	/// Engine.Load calls this after destroying the root objects of the old scene that were not
	/// kept, and wakes the new objects afterwards; any name other than the two menus builds the
	/// main game.
	/// </summary>
	public static void Build(string scene) {
		if (scene == "Title Scene") {
			var music = Make("Music", 0, 0, 0);
			music.AddComponent<MusicSingleton>();
			music.AddComponent<AudioSource>().Play();
			var title = Make("Title", 0, 0, 0).AddComponent<TitleScript>();
			title.backgroundTexture = Blank("title background");
			title.loadingTexture = Blank("loading");
			title.customPlayButton = title.customMoreGamesButton = title.customMusicButton = new GUIStyle();
		}
		else if (scene == "Game Over Scene") {
			var over = Make("Game Over", 0, 0, 0).AddComponent<GameOverControl>();
			over.backgroundTexture = Blank("game over background");
			over.loadingTexture = Blank("loading");
			over.customPlayButton = over.customFreeGamesButton = over.customShareButton = over.customGameCenterButton = over.customHomeButton = over.customScoreLabel = new GUIStyle();
		}
		else {
			var gc = Make("GameController", 0, 0, 0).AddComponent<GameController>();
			gc.gameObject.AddComponent<AudioSource>();
			var player = Make("Player", 0, 0, 0);
			player.tag = "Player";
			player.AddComponent<PlayerControl>().gameController = gc;
			// Frozen rotation keeps the physics step in Engine from turning the car.
			player.AddComponent<Rigidbody>().freezeRotation = true;
			Box(player, 2, 4);
			player.AddComponent<AudioSource>().Play();
			// As a child of the player, the camera stays 2 up and 3.56 behind it.
			Make("Main Camera", 0, 2, -3.56f, player.transform);
			Make("Flames", 0, 0, -2, player.transform).active = false;
			Make("Fire1", 0, 1, 0, player.transform).active = false;
			gc.player = player.transform;
			gc.terrain1 = Make("Terrain1", 0, 0, 0).transform;
			gc.terrain2 = Make("Terrain2", 0, 0, 200).transform;
			var score = Make("Score", 0, 0, 0);
			var text = score.AddComponent<GUIText>();
			text.text = "SCORE: 0";
			text.fontSize = 40;
			score.AddComponent<AudioSource>();
			gc.scoreGUI = score.transform;
			var instructions = Make("Instructions", 0, 0, 0);
			instructions.AddComponent<GUITexture>().texture = Blank("instructions");
			instructions.AddComponent<ScaleTextureInstructions>();
			gc.instructions = instructions.transform;
			var end = Make("End Camera", 0, 0, 0);
			// Inactive, the end camera's scripts are neither awoken nor updated until it is turned
			// on.
			end.active = false;
			end.AddComponent<CameraControl>();
			end.AddComponent<AudioSource>();
			gc.endCamera = end.transform;
			gc.customPauseButton = new GUIStyle();
			gc.otherCars = new[] { Car("Red Car"), Car("Blue Car") };
			gc.hat = Prefab(Make("Hat", 0, 0, 0));
			var pickup = Make("Pickup", 0, 0, 0);
			pickup.AddComponent<Pickup>();
			pickup.AddComponent<RotateStar>();
			// As a trigger, the pickup reports contacts through OnTriggerEnter instead of
			// OnCollisionEnter.
			Box(pickup, 1, 1).isTrigger = true;
			gc.pickup1 = Prefab(pickup);
		}
	}
}
