// The host's part, played by the Unity engine in the game: builds the levels in code as their
// scenes hold them, runs the frames and feeds the keys read from standard input.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Levels {
	// With unprefixed, the Game level carries AsteroidGenerator, AsteroidMovement with a Halo and
	// Collisions in place of the C-prefixed asteroid scripts and CAvatarCollision.
	public static void Register (bool unprefixed) {
		Engine.SetLevels(("MainMenu", MainMenu), ("Game", () => Game(unprefixed)), ("Leaderboard", Leaderboard));
	}

	static void MainMenu () {
		new GameObject("Menu").AddComponent<MainMenuInputs>();
	}

	static void Leaderboard () {
		new GameObject("Leaderboard").AddComponent<HighScores>().guitext = new GameObject("BestText").AddComponent<GUIText>();
	}

	static void Game (bool unprefixed) {
		GameObject avatar = new GameObject("Avatar") { tag = "Player" };
		avatar.transform.rotation = Quaternion.Euler(0, 0, 90);
		avatar.AddComponent<Rigidbody>();
		avatar.AddComponent<Collider>();
		avatar.AddComponent<AvatarMovement>();
		avatar.AddComponent<Score>().guitext = new GameObject("ScoreText").AddComponent<GUIText>();
		avatar.AddComponent<CameraFade>();
		avatar.AddComponent<CTypingScore>().enabled = false;

		GameObject asteroid = GameObject.Prefab("Asteroid");
		asteroid.tag = "Asteroid";
		asteroid.AddComponent<Rigidbody>();
		asteroid.AddComponent<Collider>();
		if (unprefixed) {
			avatar.AddComponent<Collisions>();
			asteroid.AddComponent<AsteroidMovement>();
			asteroid.AddComponent<Halo>();
			asteroid.AddComponent<Collisions>();
			AsteroidGenerator generator = new GameObject("Generator").AddComponent<AsteroidGenerator>();
			generator.asteroid = asteroid;
			generator.avatar = avatar.transform;
		} else {
			avatar.AddComponent<CAvatarCollision>();
			GameObject explosion = GameObject.Prefab("Explosion");
			explosion.AddComponent<CAutoDestruct>();
			asteroid.AddComponent<CAsteroidMovement>();
			asteroid.AddComponent<CAsteroidCollision>().explosion = explosion;
			CAsteroidGenerator generator = new GameObject("Generator").AddComponent<CAsteroidGenerator>();
			generator.asteroid = asteroid;
			generator.avatar = avatar.transform;
		}

		WorldManager world = new GameObject("World").AddComponent<WorldManager>();
		world.zone1 = new GameObject("Zone1").transform;
		world.zone2 = new GameObject("Zone2").transform;
		world.zone2.position = new Vector3(999, 0, 0);
		world.avatar = avatar.transform;

		// Above, below and on both sides of the corridor along x, out of reach of the waves.
		foreach (Vector3 side in new[] { new Vector3(0, 21, 0), new Vector3(0, -21, 0), new Vector3(0, 0, 21), new Vector3(0, 0, -21) }) {
			GameObject deathZone = new GameObject("DeathZone") { tag = "DeathZone" };
			deathZone.transform.position = side;
			deathZone.AddComponent<Collider>().size = new Vector3(200000, side.y == 0 ? 44 : 2, side.z == 0 ? 44 : 2);
		}

		GameObject hud = new GameObject("HUD");
		hud.AddComponent<CAdjustRatio>();
		GUITexture frame = hud.AddComponent<GUITexture>();
		frame.pixelInset = new Rect(20, 740, 200, 40);
		frame.texture = new Texture();
	}

	public static string Status () {
		GameObject avatar = GameObject.Find("Avatar"), zone1 = GameObject.Find("Zone1"), zone2 = GameObject.Find("Zone2");
		return string.Join(" | ", Application.loadedLevelName, "t " + Time.timeSinceLevelLoad.ToString("F2"),
			"avatar " + (avatar == null ? "-" : avatar.transform.position.ToString()),
			"text " + string.Join(", ", Object.FindObjectsOfType<GUIText>().Select(t => t.text)),
			"asteroids " + GameObject.FindGameObjectsWithTag("Asteroid").Length + " halos on " + Object.FindObjectsOfType<Halo>().Count(h => h.enabled),
			"light " + RenderSettings.ambientLight,
			"zones " + (zone1 == null ? "-" : zone1.transform.position.x + " " + zone2.transform.position.x),
			"gui " + string.Join(", ", GUI.drawn));
	}
}

public static class Program {
	// Each line is a frame: +K presses key K, -K releases it, >text types text then Enter,
	// wN runs N more frames after it.
	public static void Main (string[] args) {
		Levels.Register(args.Contains("unprefixed"));
		Application.LoadLevel("MainMenu");
		Engine.Frame();
		Console.WriteLine(Levels.Status());
		string line;
		while ((line = Console.ReadLine()) != null) {
			int more = 0;
			foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
				if (word[0] == '+')
					Input.down.Add(word.Substring(1));
				else if (word[0] == '-')
					Input.up.Add(word.Substring(1));
				else if (word[0] == '>')
					Input.inputString = word.Substring(1) + "\n";
				else if (word[0] == 'w')
					more = int.Parse(word.Substring(1));
			}
			Engine.Frame();
			for (int i = 0; i < more; i++)
				Engine.Frame();
			Console.WriteLine(Levels.Status());
		}
	}
}
