using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's state is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program anew, with an empty save in a folder of its own, and drives the
/// scenes through the host's own layouts and commands.
/// </summary>
public abstract class GameTest
{
	static GameTest()
	{
		Layouts.Register();
	}

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
		Application.Restart();
		define._appstarted = false;
		define.Instance.read_information();
		define.Instance.read_option();
		GameRuns.m_mobs.Clear();
		GameRuns.m_arms.Clear();
		GameRuns.m_regens.Clear();
		GameRuns._isTutorial = false;
		GameRoom.m_isreview = false;
		GoogleIAB.ownedPurchases.Clear();
		UIPanelQueryInvetory._Purchases.Clear();
		Debug.TakeLog();
	}

	// As the host's commands do: each runs a frame after it.
	protected static void Load(string scene) { Application.LoadLevel(scene); Application.Frame(); }
	protected static void Click(string name) { Program.Click(name); Application.Frame(); }
	protected static void Key(KeyCode key) { Input.PressKey(key); Application.Frame(); }
	protected static void Tap(float x, float y) { Input.Tap(x, y); Application.Frame(); }
	protected static void Wait(float seconds) { Application.Step(seconds); }
	protected static string Show() { return Program.Show(); }
	protected static string TakeLog() { return string.Join("\n", Debug.TakeLog()); }

	protected static T State<T>() where T : Component
	{
		return GameObject.FindWithTag("GameState").GetComponent<T>();
	}

	// Progress as a saved game holds it: the scene reads it when it loads.
	protected static void Save(int stage, int coin)
	{
		define._stageno = stage;
		define._coin = coin;
		define.Instance.save_information();
	}
}
