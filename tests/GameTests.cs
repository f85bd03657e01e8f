/*
 * xUnit tests that build the levels with Player.BuildLevels, load one, and drive the game classes.
 * They run frames, press keys or click, move the runner, or call methods directly, then check
 * positions, names, velocities, GUI text and the loaded level. Engine state,
 * PowerUpManager.CurrentPus, PlayerMovement.DistanceTraveled and the GameEventManager events are
 * static and shared between tests. For that reason Load resets some of them and parallel test runs
 * are turned off. Time is the frame count times 0.02 s, so Run(seconds) always stands for a whole
 * number of frames.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the levels that examples/Player makes and runs the game's own classes frame by frame.</summary>
public class GameTests
{
	/// <summary>
	/// The runner starts in the middle lane at -0.5; the lanes are 1.4 apart.
	/// </summary>
	static readonly float[] Lanes = { -0.5f, -1.9f, 0.9f };

	static void Load(int level)
	{
		Player.BuildLevels();
		// This static would otherwise carry the distance over from an earlier test.
		PlayerMovement.DistanceTraveled = 0;
		// Engine.Load does not reset QuitCalled, so a Salir click in an earlier test would
		// otherwise still show.
		Engine.QuitCalled = false;
		Engine.Load(level);
	}

	static void Run(float seconds)
	{
		// Rounding is needed because 0.04 / 0.02 can come out just under 2 in float, and a cast
		// alone would run one frame fewer. Run(2.9f) runs 145 frames.
		for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
			Engine.Frame();
	}

	static GameObject[] With<T>() where T : Component
	{
		return Engine.Scene.Where(g => g.GetComponent<T>() != null).ToArray();
	}

	static T Get<T>() where T : Component
	{
		// Takes the first match in scene order and throws if there is none.
		return With<T>()[0].GetComponent<T>();
	}

	static GameObject[] Named(string name)
	{
		return Engine.Scene.Where(g => g.name == name).ToArray();
	}

	static float[] Zs(GameObject[] objects)
	{
		return objects.Select(g => g.transform.position.z).OrderBy(z => z).ToArray();
	}

	/// <summary>The Game level after its first frame, with no power-up and no mood changer to come.</summary>
	static PlayerMovement Game()
	{
		// Loads again until the first frame leaves CurrentPus empty, so no random item is in the
		// scene. SpawnChance is set to zero before any Start runs.
		do
		{
			Load(2);
			Get<PowerUpManager>().SpawnChance = 0;
			Engine.Frame();
		}
		while (PowerUpManager.CurrentPus.Count > 0);
		// Holds off mood changers; the mood-changer test sets this to 0 to get one in the next
		// frame.
		Get<FloorManager>().TiempoParaSpawnDeAnimo = 1000;
		return Get<PlayerMovement>();
	}

	[Fact]
	public void IntroOpensTheMenuWhenTheMovieEnds()
	{
		Load(0);
		// 145 frames (2.9 s) is short of the 3 s movie. The next 10 frames reach 3.1 s, and the
		// level change is applied at the end of that frame.
		Run(2.9f);
		Assert.Equal("Intro", Application.loadedLevelName);
		Run(0.2f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(512, 100, "Game", false)]
	[InlineData(512, 700, "Creditos2", false)]
	[InlineData(512, 384, "Menu", true)]
	[InlineData(100, 250, "Menu", false)]
	public void MenuButtonsOpenTheirLevel(float x, float y, string level, bool quits)
	{
		Load(1);
		Engine.Click = new Vector3(x, y, 0);
		Engine.Frame();
		Assert.Equal(level, Application.loadedLevelName);
		Assert.Equal(quits, Engine.QuitCalled);
	}

	[Fact]
	public void RunnerIsPushedUpToMaxVelAndShowsItsDistance()
	{
		PlayerMovement runner = Game();
		Run(1);
		// At Acceleration 5, one second of frames gives about 5; six more seconds reach the cap of
		// 30.
		Assert.InRange(runner.rigidbody.velocity.z, 4.9f, 5.1f);
		Run(6);
		Assert.Equal(30, runner.rigidbody.velocity.z);
		// x and y are set to nonzero values to check that a runner already at the cap keeps its
		// whole velocity.
		runner.rigidbody.velocity = new Vector3(2, 3, 30);
		Engine.Frame();
		Assert.Equal(new Vector3(2, 3, 30), runner.rigidbody.velocity);
		Assert.Equal(runner.transform.position.z, PlayerMovement.DistanceTraveled);
		Assert.Equal(PlayerMovement.DistanceTraveled.ToString("f0"), GameObject.Find("Distance").GetComponent<GUIText>().text);
	}

	[Fact]
	public void ArrowsStepBetweenTheThreeLanes()
	{
		PlayerMovement runner = Game();
		KeyCode L = KeyCode.LeftArrow, R = KeyCode.RightArrow;
		// The second left press is at the left edge and the last right press is at the right edge,
		// so neither moves the runner.
		KeyCode[] keys = { L, L, R, R, R };
		float[] x = { -1.9f, -1.9f, -0.5f, 0.9f, 0.9f };
		for (int i = 0; i < keys.Length; i++)
		{
			Engine.Keys.Add(keys[i]);
			Engine.Frame();
			Assert.Equal(x[i], runner.transform.position.x, 0.001f);
		}
	}

	[Fact]
	public void TriggerPlacesTheNextPieceOfTheMoodFromItsPool()
	{
		PlayerMovement runner = Game();
		FloorManager floor = Get<FloorManager>();
		floor.EstadoDeAnimo = (floor.EstadoDeAnimo + 1) % 3;
		// At z 60 the runner is on the current piece's trigger. The next piece of the new mood
		// goes to z 90, and the other two copies in that pool stay at x -1000.
		runner.transform.position = new Vector3(-0.5f, 1, 60);
		Engine.Frame();
		GameObject[] pool = Named(floor.MyClips[floor.EstadoDeAnimo].name + "(Clone)");
		Assert.Single(pool, p => p.transform.position.Equals(new Vector3(0, 0, 90)));
		Assert.Equal(2, pool.Count(p => p.transform.position.x == -1000));
	}

	[Fact]
	public void NewMoodPlaysCambioThenItsOwnClip()
	{
		Game();
		FloorManager floor = Get<FloorManager>();
		Run(1.1f);
		floor.EstadoDeAnimo = (floor.EstadoDeAnimo + 1) % 3;
		floor.RecycleObjects();
		Assert.Equal("Cambio", floor.MySource.clip.name);
		// 49 frames after the mood change the clip is still Cambio; the 50th frame, one second
		// later, switches to the mood's own clip.
		Run(0.98f);
		Assert.Equal("Cambio", floor.MySource.clip.name);
		Engine.Frame();
		Assert.Equal(floor.MyClips[floor.EstadoDeAnimo], floor.MySource.clip);
	}

	[Fact]
	public void MoodChangerSpawnsAheadAndTakingItSetsTheMood()
	{
		PlayerMovement runner = Game();
		FloorManager floor = Get<FloorManager>();
		floor.TiempoParaSpawnDeAnimo = 0;
		Engine.Frame();
		GameObject item = PowerUpManager.CurrentPus.Single();
		Assert.Equal("PowerUp", item.name);
		// The changer appears 15 ahead of the runner.
		Assert.Equal(runner.transform.position.z + 15, item.transform.position.z, 0.1f);
		foreach (GameObject changer in floor.MoodChangers)
		{
			// Placed on the runner so the next Step overlaps it; types 7, 6 and 5 give moods 0, 1
			// and 2.
			Object.Instantiate(changer, runner.transform.position, Quaternion.identity);
			Engine.Frame();
			Assert.Equal(7 - changer.GetComponent<PowerUp>().PowerUpType, floor.EstadoDeAnimo);
		}
	}

	[Fact]
	public void CoinsLieInTheLanesAreRecycledAndRebuiltOnAMoodChange()
	{
		PlayerMovement runner = Game();
		FloorManager floor = Get<FloorManager>();
		// Ten coins, 4 apart from z 10: 10, 14, up to 46.
		Assert.Equal(Enumerable.Range(0, 10).Select(i => 10f + 4 * i), Zs(With<Coins>()));
		Assert.All(With<Coins>(), c => Assert.Contains(c.transform.position.x, Lanes));
		// x 5 keeps the runner off every coin. z 21 is 11 past the coin at 10, beyond the offset
		// of 10, so that coin moves to 50, after 46.
		runner.transform.position = new Vector3(5, 1, 21);
		Run(0.04f);
		Assert.Equal(Enumerable.Range(0, 10).Select(i => 14f + 4 * i), Zs(With<Coins>()));
		floor.EstadoDeAnimo = (floor.EstadoDeAnimo + 1) % 3;
		Engine.Frame();
		// A mood change rebuilds the coins from that mood's prefab at the same z values.
		Assert.Equal(Zs(With<Coins>()), Zs(Named("Coin" + floor.MyClips[floor.EstadoDeAnimo].name + "(Clone)")));
		Assert.Equal(Enumerable.Range(0, 10).Select(i => 14f + 4 * i), Zs(With<Coins>()));
	}

	[Fact]
	public void OnlyTheRunnerTakesACoinAndItComesBackShown()
	{
		PlayerMovement runner = Game();
		GameObject coin = With<Coins>()[0];
		GUIText count = GameObject.Find("Coins").GetComponent<GUIText>();
		int before = int.Parse(count.text);
		GameObject other = new GameObject("Other");
		other.AddComponent<Rigidbody>();
		other.AddComponent<BoxCollider>();
		// Only the copy enters the scene; a body that is not the runner leaves the coin and the
		// count unchanged.
		Object.Instantiate(other, coin.transform.position, Quaternion.identity);
		Engine.Frame();
		Assert.True(coin.transform.GetChild(0).gameObject.activeInHierarchy);
		Assert.Equal(before.ToString(), count.text);
		runner.transform.position = coin.transform.position;
		Engine.Frame();
		Assert.False(coin.transform.GetChild(0).gameObject.activeInHierarchy);
		Assert.True(coin.GetComponent<AudioSource>().isPlaying);
		Assert.Equal((before + 1).ToString(), count.text);
		runner.transform.position = new Vector3(5, 1, 21);
		Run(0.04f);
		Assert.Equal(50, coin.transform.position.z);
		Assert.True(coin.transform.GetChild(0).gameObject.activeInHierarchy);
	}

	[Fact]
	public void EnemiesAreSpacedAndRecycledAhead()
	{
		PlayerMovement runner = Game();
		// Five enemies 16 apart from z 40. The runner at 51 is 11 past the first, so it moves to
		// 120.
		Assert.Equal(new float[] { 40, 56, 72, 88, 104 }, Zs(Named("Enemy(Clone)")));
		runner.transform.position = new Vector3(5, 1, 51);
		Run(0.04f);
		Assert.Equal(new float[] { 56, 72, 88, 104, 120 }, Zs(Named("Enemy(Clone)")));
	}

	[Fact]
	public void PowerUpsSpawnByChanceInsideThePieceAndGoOncePassed()
	{
		PlayerMovement runner = Game();
		PowerUpManager pu = Get<PowerUpManager>();
		// Game set SpawnChance to 0, so nothing spawns until it is 100.
		pu.SpawnPowerUp(60, 30);
		Assert.Empty(PowerUpManager.CurrentPus);
		pu.SpawnChance = 100;
		pu.SpawnPowerUp(60, 30);
		GameObject item = PowerUpManager.CurrentPus.Single();
		Assert.Equal("PowerUp", item.name);
		Assert.Contains(item.transform.position.x, Lanes);
		Assert.InRange(item.transform.position.z, 30, 60);
		// 10.5 past the item; two frames later it is out of CurrentPus and removed from Scene at
		// the end of a frame.
		runner.transform.position = new Vector3(5, 1, item.transform.position.z + 10.5f);
		Run(0.04f);
		Assert.Empty(PowerUpManager.CurrentPus);
		Assert.DoesNotContain(item, Engine.Scene);
		for (int i = 0; i < 200; i++)
			pu.SpawnPowerUp(60, 30);
		Assert.Equal(Enumerable.Range(0, 5), PowerUpManager.CurrentPus.Select(p => p.GetComponent<PowerUp>().PowerUpType).Distinct().OrderBy(t => t));
	}

	[Fact]
	public void RunnerTakesAPowerUpThatTurnsOrPlaysItsAnimation()
	{
		PlayerMovement runner = Game();
		PowerUpManager pu = Get<PowerUpManager>();
		// x 5 keeps both items away from the runner. Type 1 turns each frame, while the copy with
		// an Animation plays it and does not turn.
		GameObject turning = (GameObject)Object.Instantiate(pu.PowerupList[1], new Vector3(5, 1, 50), Quaternion.identity);
		GameObject animated = (GameObject)Object.Instantiate(pu.PowerupList.First(p => p.GetComponent<Animation>() != null), new Vector3(5, 1, 60), Quaternion.identity);
		Engine.Frame();
		Assert.True(turning.transform.eulerAngles.y > 0);
		Assert.True(animated.GetComponent<Animation>().isPlaying);
		Assert.Equal(0, animated.transform.eulerAngles.y);
		turning.transform.position = runner.transform.position;
		Engine.Frame();
		Assert.False(turning.activeInHierarchy);
		Assert.True(Named("One shot audio").Single().GetComponent<AudioSource>().isPlaying);
		Assert.Equal(6, runner.Acceleration);
	}

	[Fact]
	public void PowerUpEffects()
	{
		PlayerMovement runner = Game();
		FloorManager floor = Get<FloorManager>();
		runner.AddPowerUp(0);
		runner.rigidbody.velocity = new Vector3(0, 0, 40);
		Engine.Frame();
		Assert.Equal(31, runner.rigidbody.velocity.z);

		runner.AddPowerUp(1);
		// Two grants raise Acceleration by one per frame, 5 to 6 to 7, and it is back to 5 within
		// 3 s.
		runner.AddPowerUp(1);
		Engine.Frame();
		Assert.Equal(6, runner.Acceleration);
		Engine.Frame();
		Assert.Equal(7, runner.Acceleration);
		Run(3);
		Assert.Equal(5, runner.Acceleration);

		TextWriter stdout = Console.Out;
		StringWriter log = new StringWriter();
		// Debug.Log writes to Console, so the output is captured here and restored before the
		// asserts.
		Console.SetOut(log);
		runner.AddPowerUp(9);
		Console.SetOut(stdout);
		Assert.Equal("No Power Up defined found", log.ToString().Trim());
		Assert.Equal(5, runner.Acceleration);

		int mood = floor.EstadoDeAnimo;
		runner.AddPowerUp(2);
		runner.AddPowerUp(4);
		// Picks a changer whose mood (7 minus its type) differs from the current one, so the
		// unchanged mood checked below is not a coincidence.
		runner.AddPowerUp(mood == 2 ? 6 : 5);
		Engine.Frame();
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(mood, floor.EstadoDeAnimo);
		// Five seconds on, type 4 alone leads to the Menu level.
		Run(5);
		runner.AddPowerUp(4);
		Engine.Frame();
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void SkylineBlocksStandInARowAndAreRecycledAhead()
	{
		PlayerMovement runner = Game();
		Transform[] blocks = Named("Block(Clone)").Select(g => g.transform).OrderBy(t => t.position.z).ToArray();
		float end = 0;
		foreach (Transform b in blocks)
		{
			Vector3 s = b.localScale;
			Assert.True(s.x >= 3 && s.x <= 6 && s.y >= 5 && s.y <= 20 && s.z >= 5 && s.z <= 15);
			// Blocks sit end to end from z 0, each on the ground (y is half its height) at x -10,
			// with sizes between MinSize and MaxSize.
			Assert.Equal(end, b.position.z - s.z / 2, 0.001f);
			Assert.Equal(s.y / 2, b.position.y, 0.001f);
			Assert.Equal(-10, b.position.x);
			end = b.position.z + s.z / 2;
		}
		// 21 past the first block's centre, beyond its offset of 20, so it moves to start where
		// the last block ended.
		runner.transform.position = new Vector3(5, 1, blocks[0].position.z + 21);
		Run(0.04f);
		Assert.Equal(end, blocks[0].position.z - blocks[0].localScale.z / 2, 0.001f);
	}

	[Fact]
	public void RefresSpaceSwapsTheCurrentPieceInPlace()
	{
		Game();
		FloorManager floor = Get<FloorManager>();
		// The current piece is the copy with the 30-deep box at z 60.
		GameObject current = Engine.Scene.Single(g => g.GetComponent<BoxCollider>()?.size.z == 30 && g.transform.position.z == 60);
		floor.EstadoDeAnimo = 2;
		floor.RefresSpace();
		// The old piece is parked at x 1000, and an Enojada copy (mood 2) takes its place at z 60.
		Assert.Equal(new Vector3(1000, 0, 0), current.transform.position);
		Assert.Single(Named("Enojada(Clone)"), p => p.transform.position.Equals(new Vector3(0, 0, 60)));
	}

	[Fact]
	public void GameEventsCallEachSubscriber()
	{
		// Triggering with no subscribers must not throw.
		GameEventManager.TriggerGameStart();
		GameEventManager.TriggerGameOver();
		int calls = 0;
		// Added twice to GameStart and once to GameOver, so 2 + 1 = 3 calls. All three are removed
		// afterwards so the static events stay empty.
		GameEventManager.GameEvent count = () => calls++;
		GameEventManager.GameStart += count;
		GameEventManager.GameStart += count;
		GameEventManager.GameOver += count;
		GameEventManager.TriggerGameStart();
		GameEventManager.TriggerGameOver();
		GameEventManager.GameStart -= count;
		GameEventManager.GameStart -= count;
		GameEventManager.GameOver -= count;
		Assert.Equal(3, calls);
	}
}
