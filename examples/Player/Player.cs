// The host's part, in place of the Unity player: it makes the levels in build order (they stand for
// the engine's scenes; art is blank), loads level 0 and runs frames from typed commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reads commands from standard input and runs the Engine one frame at a time. Main fills the level
/// list, loads level 0, then reads one line per loop. "wait" runs frames for a span of frame time,
/// "left" and "right" press an arrow for one frame, "click" clicks a screen point for one frame,
/// and "look" prints details without running a frame. After each line it prints the level name, the
/// frame time and every active GUIText. The level methods build each level's objects and set the
/// fields that link them.
/// </summary>
public static class Player
{
	public static void Main()
	{
		BuildLevels();
		Engine.Load(0);
		// QuitCalled is checked before reading, so a quit in the last frame ends the loop without
		// another read; ReadLine gives null at end of input.
		for (string line; !Engine.QuitCalled && (line = Console.ReadLine()) != null; )
		{
			// An empty line gives no words, so FirstOrDefault is null and matches no case; the
			// status line is still printed, with no frame run.
			string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (word.FirstOrDefault())
			{
				case "wait":
					// Each frame takes 0.02 s, so "wait 0.1" runs 5 frames. The 0.0001 margin
					// keeps float leftovers near zero from adding a sixth frame.
					for (float left = Number(word[1]); left > 0.0001f && !Engine.QuitCalled; left -= Time.deltaTime)
						Engine.Frame();
					break;
				case "left":
					// Frame clears Keys at its end, so the key counts for this one frame only.
					Engine.Keys.Add(KeyCode.LeftArrow);
					Engine.Frame();
					break;
				case "right":
					Engine.Keys.Add(KeyCode.RightArrow);
					Engine.Frame();
					break;
				case "click":
					// The point is in screen pixels, which GUI.Button tests against its Rect;
					// Frame clears it afterwards.
					Engine.Click = new Vector3(Number(word[1]), Number(word[2]), 0);
					Engine.Frame();
					break;
				case "look":
					Look();
					break;
			}
			// Time.time is the frame count times 0.02, printed with two decimals, for example
			// "Game 1.20s Distance=24 Coins=3".
			Console.WriteLine(Application.loadedLevelName + " " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "s" + string.Concat(Active().Select(g => g.GetComponent<GUIText>()).Where(t => t != null).Select(t => " " + t.name + "=" + t.text)));
		}
	}

	static float Number(string text)
	{
		// Invariant culture makes "0.5" parse the same whatever the machine's locale.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static GameObject[] Active()
	{
		// activeInHierarchy also leaves out objects whose parent is switched off.
		return Engine.Scene.Where(g => g.activeInHierarchy).ToArray();
	}

	/// <summary>The last frame's GUI draws, the objects near the track by z, and the sounds playing.</summary>
	static void Look()
	{
		// Frame clears Draws when it starts, so this shows only the most recent frame.
		foreach (string draw in Engine.Draws)
			Console.WriteLine(draw);
		// Keeps |x| below 100, which drops objects parked far to the side, such as at x = ±1000.
		foreach (GameObject g in Active().Where(g => Math.Abs(g.transform.position.x) < 100).OrderBy(g => g.transform.position.z))
			Console.WriteLine(g.name + " " + g.transform.position);
		// A source may have no clip, hence the null-conditional.
		foreach (AudioSource source in Active().Select(g => g.GetComponent<AudioSource>()).Where(s => s != null && s.isPlaying))
			Console.WriteLine("playing " + source.name + " " + source.clip?.name);
	}

	/// <summary>The build settings: Intro, Menu, Game and Creditos2.</summary>
	public static void BuildLevels()
	{
		// Clearing first lets this run before every load without adding duplicates; the list index
		// is the level number used by Engine.Load and Application.LoadLevel.
		Engine.Levels.Clear();
		Engine.Levels.Add(("Intro", Intro));
		Engine.Levels.Add(("Menu", MenuLevel));
		Engine.Levels.Add(("Game", Game));
		Engine.Levels.Add(("Creditos2", () => new GameObject[0]));
	}

	static GameObject[] Intro()
	{
		PlayMovie movie = new GameObject("Movie").AddComponent<PlayMovie>();
		// The duration is in frame time, so the movie ends after 3 s, or 150 frames.
		movie.Myself = new MovieTexture { name = "Intro", duration = 3 };
		return new[] { movie.gameObject };
	}

	static GameObject[] MenuLevel()
	{
		Menu menu = new GameObject("Menu").AddComponent<Menu>();
		menu.Background = new Texture2D { name = "Background" };
		menu.NewGame = new GUIStyle { name = "NewGame" };
		menu.Salir = new GUIStyle { name = "Salir" };
		menu.Creditos = new GUIStyle { name = "Creditos" };
		return new[] { menu.gameObject };
	}

	/// <summary>Made in this order so that PowerUpManager starts before FloorManager uses it.</summary>
	static GameObject[] Game()
	{
		// The mood order 0 Feliz, 1 Triste, 2 Enojada is shared by the pieces, clips and coins
		// below.
		string[] moods = { "Feliz", "Triste", "Enojada" };

		GUIManager gui = new GameObject("GUI").AddComponent<GUIManager>();
		// Parenting to GUI means Engine.Add puts these texts into the scene along with it.
		gui.DistanceRunned = Child(gui.gameObject, "Distance").AddComponent<GUIText>();
		gui.PickedupCoins = Child(gui.gameObject, "Coins").AddComponent<GUIText>();

		PowerUpManager pu = new GameObject("PowerUps").AddComponent<PowerUpManager>();
		// Five prefabs, named Item0 to Item4, with PowerUpType 0 to 4.
		pu.PowerupList.AddRange(Enumerable.Range(0, 5).Select(Item));
		pu.PowerupList[3].AddComponent<Animation>();
		pu.Recycleoffset = 10;
		pu.SpawnChance = 25;
		pu.StartPos = new Vector3(0, 1, 0);

		FloorManager floor = new GameObject("Floor").AddComponent<FloorManager>();
		floor.MySource = floor.gameObject.AddComponent<AudioSource>();
		// Four clips: the three moods at indexes 0 to 2, then "Cambio" at index 3.
		floor.MyClips = moods.Append("Cambio").Select(n => new AudioClip { name = n }).ToArray();
		floor.Feliz = Piece(moods[0]);
		floor.Triste = Piece(moods[1]);
		floor.Enojada = Piece(moods[2]);
		// Item types 7, 6 and 5; the tests expect taking one to set the mood to 7 minus its type.
		floor.MoodChangers.AddRange(new[] { 7, 6, 5 }.Select(Item));
		floor.nObjects = 3;
		floor.pu = pu;

		CoinsManager coins = new GameObject("Coins").AddComponent<CoinsManager>();
		coins.FM = floor;
		coins.Coins.AddRange(moods.Select(Coin));
		coins.nObjects = 10;
		coins.StartPos = new Vector3(0, 1, 10);
		coins.RecycleOffset = 10;

		EnemiesSpawner enemies = new GameObject("Enemies").AddComponent<EnemiesSpawner>();
		enemies.Enemies.AddRange(moods.Select(m => new GameObject("Enemy").AddComponent<BoxCollider>().gameObject));
		enemies.FM = floor;
		enemies.nObjects = 5;
		enemies.StartPos = new Vector3(0, 1, 40);
		enemies.RecycleOffset = 10;

		SkylineManager skyline = new GameObject("Skyline").AddComponent<SkylineManager>();
		skyline.Prefab = new GameObject("Block").transform;
		skyline.nObjects = 10;
		skyline.StartPos = new Vector3(-10, 0, 0);
		skyline.MinSize = new Vector3(3, 5, 5);
		skyline.MaxSize = new Vector3(6, 20, 15);
		skyline.RecycleOffset = 20;

		PlayerMovement runner = new GameObject("Corredor").AddComponent<PlayerMovement>();
		runner.transform.position = new Vector3(-0.5f, 1, 0);
		// Engine.Step moves only boxes that have a Rigidbody, and only they start trigger checks.
		runner.gameObject.AddComponent<Rigidbody>();
		runner.gameObject.AddComponent<BoxCollider>();
		runner.Acceleration = 5;
		runner.FM = floor;

		// Prefabs built here (pieces, items, coins, enemies, the block) are not returned, so they
		// never enter Scene or get frames; only their Instantiate copies do.
		return new Component[] { gui, pu, floor, coins, enemies, skyline, runner }.Select(c => c.gameObject).ToArray();
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		// The parent setter keeps the world position; these parents are new and at the origin, so
		// the child's local position is zero.
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>A power-up prefab: a BoxCollider, an AudioSource and a PowerUp of that type.</summary>
	static GameObject Item(int type)
	{
		GameObject item = new GameObject("Item" + type);
		item.AddComponent<BoxCollider>();
		PowerUp power = item.AddComponent<PowerUp>();
		power.PowerUpType = type;
		power.MySource = item.AddComponent<AudioSource>();
		return item;
	}

	/// <summary>A floor piece 30 deep, with the trigger that calls for the next one at its start.</summary>
	static GameObject Piece(string mood)
	{
		GameObject piece = new GameObject(mood);
		piece.AddComponent<BoxCollider>().size = new Vector3(5, 1, 30);
		GameObject trigger = Child(piece, "Trigger");
		// Set after parenting, so every copy of the piece carries the trigger at this offset.
		trigger.transform.localPosition = new Vector3(0, 1, 0);
		trigger.AddComponent<BoxCollider>().size = new Vector3(5, 2, 1);
		// Engine.Step calls OnTriggerEnter on this behaviour when a moving box starts to overlap
		// the trigger.
		trigger.AddComponent<SpawnNewPlattaform>();
		return piece;
	}

	static GameObject Coin(string mood)
	{
		GameObject coin = new GameObject("Coin" + mood);
		Coins script = coin.AddComponent<Coins>();
		script.MySource = coin.AddComponent<AudioSource>();
		coin.AddComponent<BoxCollider>();
		// The Shine child is child 0; the tests expect it hidden when the runner takes the coin
		// and shown again after recycling.
		Child(coin, "Shine");
		return coin;
	}
}
