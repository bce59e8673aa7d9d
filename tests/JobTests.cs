/*
 * Drives the example's levels through the engine stub one frame at a time and checks what the stub
 * exposes: positions, velocities, PlayerPrefs, GUI.drawn and the loaded level's name. Open resets
 * the levels, the prefs and the random seed, then runs the loading frame; Keys, Type and Frames
 * then step the game, and Spawn adds asteroid copies. Every test shares the stub's static state,
 * so the assembly runs its tests one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of JOBS.md, then the rules they rest on, through the levels the example builds.
public class JobTests {
	/// <summary>
	/// LoadLevel takes effect at the end of a frame, so when Open returns the level is built, time
	/// is back at 0 and no Start or Update has run yet; the seed of 7 fixes the random waves.
	/// </summary>
	static void Open (string level, bool unprefixed = false) {
		Levels.Register(unprefixed);
		PlayerPrefs.DeleteAll();
		Random.InitState(7);
		Application.LoadLevel(level);
		Engine.Frame();
	}

	static void Frames (int count) {
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}

	/// <summary>
	/// The frame clears the set at its end, so each key counts in this one frame only.
	/// </summary>
	static void Keys (HashSet<string> keys, params string[] names) {
		keys.UnionWith(names);
		Engine.Frame();
	}

	static void Type (string text) {
		Input.inputString = text;
		Engine.Frame();
	}

	static GameObject Avatar {
		get { return GameObject.Find("Avatar"); }
	}

	/// <summary>
	/// Instantiate runs Awake at once, so the direction is set before Start, which the next frame
	/// runs.
	/// </summary>
	static GameObject Spawn (float x, float y, Vector3 direction) {
		GameObject generator = GameObject.Find("Generator");
		CAsteroidGenerator formations = generator.GetComponent<CAsteroidGenerator>();
		GameObject prefab = formations != null ? formations.asteroid : generator.GetComponent<AsteroidGenerator>().asteroid;
		GameObject asteroid = (GameObject)Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
		if (formations != null)
			asteroid.GetComponent<CAsteroidMovement>().direction = direction;
		else
			asteroid.GetComponent<AsteroidMovement>().direction = direction;
		return asteroid;
	}

	// The speeds AvatarMovement gives this frame, read off the change of velocity.
	static Vector3 Thrust () {
		Vector3 before = Avatar.rigidbody.velocity;
		Engine.Frame();
		Vector3 after = Avatar.rigidbody.velocity;
		// AddForce adds force times 0.02 to the velocity, so the change divided by frameTime gives
		// the force back: a change of 0.0004 reads as 0.02.
		return new Vector3(after.x - before.x, after.y - before.y, after.z - before.z) * (1 / Engine.frameTime);
	}

	// The time and size of each wave of new asteroids over the frames.
	static List<(float time, int size)> Waves (int frames) {
		HashSet<GameObject> seen = new HashSet<GameObject>(GameObject.FindGameObjectsWithTag("Asteroid"));
		List<(float, int)> waves = new List<(float, int)>();
		for (int i = 0; i < frames; i++) {
			Engine.Frame();
			// Add returns true only for an object not yet seen, so this line counts the new
			// asteroids and records them in one pass.
			int size = GameObject.FindGameObjectsWithTag("Asteroid").Count(seen.Add);
			if (size > 0)
				waves.Add((Time.timeSinceLevelLoad, size));
		}
		return waves;
	}

	static string Fade () {
		return GUI.drawn.FirstOrDefault(d => d.StartsWith("texture (0, 0, 1280, 800)"));
	}

	[Fact]
	public void MainMenu_ReleasedKeyOpensLevel () {
		Open("MainMenu");
		Keys(Input.up, "6");
		Keys(Input.down, "3");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Keys(Input.up, "3");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(3, PlayerPrefs.GetInt("difficulty"));
	}

	[Fact]
	public void MainMenu_OnlyFirstMatchingKeyActs () {
		Open("MainMenu");
		Keys(Input.up, "4", "1");
		Assert.Equal("Leaderboard", Application.loadedLevelName);
		Assert.Equal(-1, PlayerPrefs.GetInt("difficulty", -1));
		Open("MainMenu");
		Keys(Input.up, "5", "2");
		Assert.Equal(2, PlayerPrefs.GetInt("difficulty"));
	}

	[Fact]
	public void Leaderboard_ShowsBestAndReturns () {
		Open("MainMenu");
		PlayerPrefs.SetString("highscoreName", "ann");
		PlayerPrefs.SetInt("highscore", 500);
		Keys(Input.up, "1");
		Assert.Equal("ann 500", GameObject.Find("BestText").GetComponent<GUIText>().text);
		Keys(Input.up, "5");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void Steering_KeysPushAlongShipAxes () {
		Open("Game");
		Keys(Input.down, "3", "2", "1");
		Frames(100);
		Vector3 position = Avatar.transform.position;
		Assert.True(position.x > 0 && position.y > 0 && position.z < 0, position.ToString());
		Open("Game");
		Keys(Input.down, "4", "5");
		Frames(100);
		position = Avatar.transform.position;
		Assert.True(position.y < 0 && position.z > 0 && System.Math.Abs(position.x) < 0.001f, position.ToString());
	}

	[Fact]
	public void Steering_SpeedsRampToCapsAndBack () {
		Open("Game");
		// With no generator or death zones left, nothing can end the 3100-frame run; both are
		// removed at the end of the Keys frame.
		Object.Destroy(GameObject.Find("Generator"));
		foreach (GameObject deathZone in GameObject.FindGameObjectsWithTag("DeathZone"))
			Object.Destroy(deathZone);
		Keys(Input.down, "3", "5");
		Assert.InRange(Thrust().x, 0.019f, 0.021f);
		// 3100 frames are 62 s. The thrust starts near 0.02, caps at 30 along x and 10 along z,
		// and 100 frames after the release has lost about 0.5.
		Frames(3100);
		Vector3 thrust = Thrust();
		Assert.InRange(thrust.x, 29.99f, 30.02f);
		Assert.InRange(thrust.z, 9.99f, 10.02f);
		Keys(Input.up, "3", "5");
		Frames(99);
		thrust = Thrust();
		Assert.InRange(thrust.x, 29.47f, 29.52f);
		Assert.InRange(thrust.z, 9.47f, 9.52f);
	}

	[Fact]
	public void Score_ShowsDistanceTimesHundred () {
		Open("Game");
		Keys(Input.down, "3");
		Frames(200);
		// The score is x times 100, cut to a whole number: x 12.3456 shows 1234.
		int score = (int)(Avatar.transform.position.x * 100);
		Assert.True(score > 0);
		Assert.Equal(score.ToString(), GameObject.Find("ScoreText").GetComponent<GUIText>().text);
	}

	[Fact]
	public void Waves_FirstComesAfterTenSecondsTowardsAvatar () {
		Open("Game");
		(float time, int size) first = Waves(510).Single();
		Assert.InRange(first.time, 10f, 10.03f);
		Assert.Contains(first.size, new[] { 9, 10, 11 });
		Engine.Frame();
		GameObject[] asteroids = GameObject.FindGameObjectsWithTag("Asteroid");
		Assert.All(asteroids, a => Assert.True(a.transform.position.x > 40 && a.rigidbody.velocity.x < 0));
	}

	[Fact]
	public void Waves_IntervalsShrinkAndEveryFormationRuns () {
		Open("Game");
		List<(float time, int size)> waves = Waves(3200);
		float[] intervals = waves.Skip(1).Select((w, i) => w.time - waves[i].time).ToArray();
		Assert.True(intervals.Length > 10);
		// Gap i, from wave i to wave i + 1, should be max(9 - i, 1) s: gap 0 is 9, and gap 8 and
		// every later gap is 1, so 64 s hold more than 10 gaps.
		for (int i = 0; i < intervals.Length; i++)
			Assert.InRange(intervals[i], System.Math.Max(9 - i, 1) - 0.03f, System.Math.Max(9 - i, 1) + 0.03f);
		Assert.Equal(new[] { 9, 10, 11 }, waves.Select(w => w.size).Distinct().OrderBy(s => s));
	}

	[Fact]
	public void Waves_GrowWithDifficultyAndDistance () {
		Open("MainMenu");
		// Game loads at the end of the Keys frame, so the avatar already exists and can be moved
		// before its first Update.
		Keys(Input.up, "4");
		Avatar.transform.position = new Vector3(600, 0, 0);
		List<(float time, int size)> waves = Waves(1000);
		Assert.NotEmpty(waves);
		Assert.All(waves, w => Assert.Contains(w.size, new[] { 12, 14, 26 }));
	}

	[Fact]
	public void AsteroidGenerator_WavesEveryFiveSecondsAhead () {
		Open("Game", true);
		// The first wave comes in the first frame, at t 0.02, with every x from 75 to 149, and the
		// next comes at 5.02. The 261 frames reach 5.22 s, and times are rounded because sums of
		// 0.02 drift in float.
		List<(float time, int size)> waves = Waves(1);
		Assert.All(GameObject.FindGameObjectsWithTag("Asteroid"), a => Assert.InRange(a.transform.position.x, 75, 149));
		waves.AddRange(Waves(260));
		Assert.Equal(new[] { (0.02f, 10), (5.02f, 10) }, waves.Select(w => ((float)System.Math.Round(w.time, 2), w.size)));
	}

	[Fact]
	public void AsteroidMovement_PushedOnceAndRemovedBehindAvatar () {
		Open("Game");
		GameObject asteroid = Spawn(10, 10, new Vector3(-500, 0, 0));
		Frames(30);
		// One push of -500 gives a velocity of -500 × 0.02 = -10, still unchanged 30 frames later.
		Assert.Equal(-10, asteroid.rigidbody.velocity.x, 3);
		float lastX = 0;
		for (int i = 0; i < 100 && GameObject.FindGameObjectsWithTag("Asteroid").Contains(asteroid); i++) {
			lastX = asteroid.transform.position.x;
			Engine.Frame();
		}
		// At 10 a second, a frame moves the asteroid 0.2. It was last seen at or above x -3 and is
		// removed in the frame that ends between -3.2 and -3.
		Assert.InRange(asteroid.transform.position.x, -3.2f, -3f);
		Assert.True(lastX >= -3);
		Assert.DoesNotContain(asteroid, GameObject.FindGameObjectsWithTag("Asteroid"));
	}

	[Fact]
	public void AsteroidHalo_OnWhenAimedAtPlayer () {
		Open("Game", true);
		GameObject asteroid = Spawn(20, 0, new Vector3(-100, 0, 0));
		// The halo is turned off so that the next frame must turn it on: the ray along -x from x
		// 20 meets the avatar. A direction of -100 × 0.02 gives a velocity of -2.
		asteroid.GetComponent<Halo>().enabled = false;
		Engine.Frame();
		Assert.True(asteroid.GetComponent<Halo>().enabled);
		Assert.Equal(-2, asteroid.rigidbody.velocity.x, 3);
	}

	[Fact]
	public void AsteroidHalo_OffWhenRayMeetsOtherOrNothing () {
		Open("Game", true);
		// One ray meets the death zone at y 21 first. The other, along +x from y -5, meets no
		// collider, because the side zones span only z 20 to 22 and -22 to -20.
		GameObject towardsDeathZone = Spawn(20, 5, new Vector3(0, 100, 0));
		GameObject away = Spawn(20, -5, new Vector3(100, 0, 0));
		Engine.Frame();
		Assert.False(towardsDeathZone.GetComponent<Halo>().enabled);
		Assert.False(away.GetComponent<Halo>().enabled);
	}

	[Fact]
	public void AsteroidCollision_ExplodesOnAsteroidOrDeathZone () {
		Open("Game");
		// Boxes are 1 wide. The asteroids at x 30 and 30.5 overlap (0.5 × 2 < 2), and the one at y
		// 20 overlaps the zone at y 21 (1 × 2 < 1 + 2), so all three explode.
		Spawn(30, 10, Vector3.zero);
		Spawn(30.5f, 10, Vector3.zero);
		Spawn(30, 20, Vector3.zero);
		Engine.Frame();
		Assert.Empty(GameObject.FindGameObjectsWithTag("Asteroid"));
		Assert.Equal(3, Object.FindObjectsOfType<CAutoDestruct>().Length);
	}

	[Fact]
	public void Explosion_RemovedAfterOneSecond () {
		Open("Game");
		GameObject explosion = GameObject.Find("Generator").GetComponent<CAsteroidGenerator>().asteroid.GetComponent<CAsteroidCollision>().explosion;
		Object.Instantiate(explosion, Vector3.zero, Quaternion.identity);
		Frames(48);
		Assert.Single(Object.FindObjectsOfType<CAutoDestruct>());
		Frames(4);
		Assert.Empty(Object.FindObjectsOfType<CAutoDestruct>());
	}

	[Fact]
	public void Crash_FadesStopsSteeringThenOpensScoreEntry () {
		Open("Game");
		// At x 0.9 the asteroid's box overlaps the avatar's (0.9 × 2 < 2), so the next frame's
		// physics step crashes them.
		GameObject asteroid = Spawn(0.9f, 0, Vector3.zero);
		Engine.Frame();
		Assert.DoesNotContain(asteroid, GameObject.FindGameObjectsWithTag("Asteroid"));
		Assert.False(Avatar.GetComponent<AvatarMovement>().enabled);
		Frames(50);
		// The alpha is elapsed time over duration. It reads 0.5 after 1 s and is full after 101
		// frames, which fits a 2 s fade; score entry opens only once the fade is full.
		Assert.EndsWith("RGBA(0.000, 0.000, 0.000, 0.500)", Fade());
		Assert.False(Avatar.GetComponent<CTypingScore>().enabled);
		Frames(51);
		Assert.EndsWith("RGBA(0.000, 0.000, 0.000, 1.000)", Fade());
		Assert.True(Avatar.GetComponent<CTypingScore>().enabled);
	}

	[Fact]
	public void Crash_IntoDeathZone () {
		Open("Game");
		Keys(Input.down, "2");
		Frames(400);
		Assert.False(Avatar.GetComponent<AvatarMovement>().enabled);
		Assert.NotNull(Fade());
	}

	[Fact]
	public void ScoreEntry_StoresBestAndOpensLeaderboard () {
		Open("Game");
		Keys(Input.down, "3");
		Frames(100);
		// An asteroid placed 0.9 ahead crashes at once, and the 102 frames pass the 101 needed
		// before typing is on.
		Spawn(Avatar.transform.position.x + 0.9f, 0, Vector3.zero);
		Frames(102);
		// The name and Enter arrive in one frame, so the score is stored and the Leaderboard loads
		// at the end of that frame.
		Type("bob\n");
		Assert.Equal("Leaderboard", Application.loadedLevelName);
		Assert.True(PlayerPrefs.GetInt("highscore") > 0);
		Assert.Equal("bob " + PlayerPrefs.GetInt("highscore"), GameObject.Find("BestText").GetComponent<GUIText>().text);
	}

	[Fact]
	public void ScoreEntry_BackspaceEmptyNameAndLowerScore () {
		Open("Game");
		PlayerPrefs.SetInt("highscore", 1000000);
		Spawn(0.9f, 0, Vector3.zero);
		Frames(102);
		Type("\n");
		Assert.Equal("Game", Application.loadedLevelName);
		Type("ab\bc");
		Assert.Contains(GUI.drawn, d => d.StartsWith("label") && d.EndsWith(" ac : 0"));
		Type("\r");
		Assert.Equal("Leaderboard", Application.loadedLevelName);
		Assert.Equal(1000000, PlayerPrefs.GetInt("highscore"));
		Assert.Equal("", PlayerPrefs.GetString("highscoreName"));
	}

	[Fact]
	public void Collisions_CrashRemovesBothAndRestarts () {
		Open("Game", true);
		GameObject avatar = Avatar;
		Frames(10);
		GameObject asteroid = Spawn(0.9f, 0, Vector3.zero);
		Engine.Frame();
		// The unprefixed crash reloads Game, so after one frame time is back at 0 and there is a
		// new Avatar object.
		Assert.Equal(0, Time.timeSinceLevelLoad);
		Assert.NotSame(avatar, Avatar);
		Assert.DoesNotContain(asteroid, GameObject.FindGameObjectsWithTag("Asteroid"));
		avatar = Avatar;
		// At y 20 the new avatar overlaps the zone at y 21 (1 × 2 < 3), so the level reloads again
		// within two frames.
		avatar.transform.position = new Vector3(0, 20, 0);
		Frames(2);
		Assert.NotSame(avatar, Avatar);
	}

	[Fact]
	public void Collisions_RemoveOtherObjects () {
		Open("Game", true);
		GameObject[] asteroids = { Spawn(30, 10, Vector3.zero), Spawn(30.5f, 10, Vector3.zero), Spawn(30, 20, Vector3.zero) };
		Engine.Frame();
		Assert.Empty(GameObject.FindGameObjectsWithTag("Asteroid").Intersect(asteroids));
		Assert.Empty(Object.FindObjectsOfType<CAutoDestruct>());
	}

	[Fact]
	public void World_AmbientLightCyclesThroughRainbow () {
		Open("Game");
		Color[] expected = {
			new Color(1, 0.64f, 0, 0), new Color(1, 1, 0, 0), new Color(0, 1, 0, 0), new Color(0, 0, 1, 0),
			new Color(0.18f, 0, 0.49f, 0), new Color(0.40f, 0.04f, 0.6f, 0), new Color(1, 0, 0, 0) };
		foreach (Color color in expected) {
			Frames(10);
			Assert.Equal(color, RenderSettings.ambientLight);
		}
	}

	[Fact]
	public void World_ZoneBehindMovesAheadEachThousand () {
		Open("Game");
		Transform zone1 = GameObject.Find("Zone1").transform, zone2 = GameObject.Find("Zone2").transform;
		// Zone2 starts at 999. At x 1000, Zone1 jumps 999 past it to 1998; at 2000, Zone2 jumps to
		// 2997.
		Avatar.transform.position = new Vector3(999, 0, 0);
		Engine.Frame();
		Assert.Equal(0, zone1.position.x);
		Avatar.transform.position = new Vector3(1000, 0, 0);
		Engine.Frame();
		Assert.Equal(1998, zone1.position.x);
		Avatar.transform.position = new Vector3(2000, 0, 0);
		Engine.Frame();
		Assert.Equal(2997, zone2.position.x);
		Assert.Equal(1998, zone1.position.x);
	}

	[Fact]
	public void AdjustRatio_ScalesGuiToScreen () {
		Open("Game");
		Screen.width = 1920;
		Screen.height = 1200;
		// The screen size is static, so the finally block restores it. 1920 by 1200 is 1.5 times
		// 1280 by 800, so an x of 20, a width of 200 and a height of 40 become 30, 300 and 60.
		try {
			Engine.Frame();
			Assert.Contains("texture (30, 30, 300, 60) RGBA(1.000, 1.000, 1.000, 1.000)", GUI.drawn);
		} finally {
			Screen.width = 1280;
			Screen.height = 800;
		}
	}
}
