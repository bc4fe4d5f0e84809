using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a new install on a new device: its own preferences file, fresh plug-in state, an
/// empty scene, a seeded random, and the output captured.
/// </summary>
public abstract class GameTest : IDisposable
{
	private readonly TextWriter console = Console.Out;
	private readonly StringWriter output = new StringWriter();
	protected GameScene scene;

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("OBSCURED_PREFS_FILE", Path.Combine(Path.GetTempPath(), "tile-puzzle-test-prefs.txt"));
		GameData.clearPrefs();
		Engine.Reset();
		foreach (string service in new[] { "Billing", "GameServices" })
		{
			PropertyInfo property = typeof(NPBinding).GetProperty(service);
			property.SetValue(null, Activator.CreateInstance(property.PropertyType));
		}
		Application.platform = RuntimePlatform.LinuxPlayer;
		Player.move = false;
		UnityEngine.Random.InitState(7);
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	protected GameManager Manager
	{
		get { return scene.manager; }
	}

	protected Player Player
	{
		get { return Manager.playerPref.GetComponent<Player>(); }
	}

	/// <summary>What was printed since the last call.</summary>
	protected string Output()
	{
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}

	protected void Start(float seconds = 3f)
	{
		scene = GameScene.Load();
		scene.Wait(seconds);
	}

	protected void Run(params string[] commands)
	{
		foreach (string command in commands) scene.Run(command);
	}

	/// <summary>Starts the program and a game, past the help panel.</summary>
	protected void Play()
	{
		Start();
		Run("button 0", "button 13");
	}

	/// <summary>Themes and tiles bought through the store, which takes payment only for a test.</summary>
	protected void BuyThemes()
	{
		NPBinding.Billing.TakePayment(true);
		Run("button 17", "wait 2");
	}

	protected object Call(string method, params object[] args)
	{
		return typeof(GameManager).GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(Manager, args);
	}

	protected T Field<T>(string name)
	{
		return (T)typeof(GameManager).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Manager);
	}

	protected void SetField(string name, object value)
	{
		typeof(GameManager).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Manager, value);
	}

	protected int[][] Board
	{
		get { return Field<int[][]>("board"); }
	}

	protected void ClearBoard()
	{
		Call("ClearBoard", 8, 8);
		Call("ClearTilesBoard", 8, 8);
	}

	/// <summary>Lays a tile of kind value at (x, y), as the game does.</summary>
	protected void Put(int x, int y, int value)
	{
		var tile = (GameObject)UnityEngine.Object.Instantiate(Manager.tilesPref[value - 1], new Vector3(), Quaternion.identity);
		tile.transform.parent = Manager.boardParent.transform;
		tile.GetComponent<Tile>().SetPosInBoard(x, y, value);
		Board[x][y] = value;
		Field<GameObject[][]>("tiles")[x][y] = tile;
	}

	protected static string TextOf(string name)
	{
		return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
	}

	/// <summary>Fills the player's free neighbours with tiles that make no line.</summary>
	protected void Surround()
	{
		int x = (int)Player.posInBoard.x, y = (int)Player.posInBoard.y;
		int other = Board[x][y] == 1 ? 2 : 1;
		foreach (var (dx, dy) in new[] { (1, 0), (-1, 0), (0, 1), (0, -1) })
		{
			if (Board[(x + dx + 8) % 8][(y + dy + 8) % 8] == 0) Put((x + dx + 8) % 8, (y + dy + 8) % 8, other);
		}
	}
}
