using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh scene for each test: the engine emptied, PlayerPrefs and files in a temporary folder,
// the player's command lines run through Play, and everything printed kept in Output.
public abstract class Scene : IDisposable
{
	private readonly StringWriter m_output = new StringWriter();
	private readonly TextWriter m_console = Console.Out;
	protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	protected readonly Player Player;
	// The project's root folder, where the game's data files are.
	protected static readonly string Root = FindRoot();

	protected Scene()
	{
		Directory.CreateDirectory(Folder);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Folder);
		Engine.Reset();
		UnityEngine.Random.s_random = new System.Random(1);
		// The thrower's respawn cycle is static, so it would carry over from another test.
		objectThrow.throwBoolean = false;
		objectThrow.throwTimer = 0f;
		Console.SetOut(m_output);
		Player = new Player(m_output);
	}

	protected string Output { get { return m_output.ToString(); } }

	private static string FindRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Game.csproj"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}

	// Runs player command lines, one per argument.
	protected void Play(params string[] lines)
	{
		foreach (string line in lines) Player.Execute(line);
	}

	// The soldier of the README: its controller and scripts, the SoldierSL library and the clips,
	// two frames in.
	protected SageController Soldier(params Type[] scripts)
	{
		Play("new Soldier", "asset SoldierSL SageLibraryAsset \"" + Root + "/001_AnimationOrTween/SoldierSL.json\"");
		foreach (Type script in scripts) Find("Soldier").AddComponent(script);
		Play("send Soldier Reset", "set Soldier SageController.movementTarget Soldier");
		foreach (string clip in new[] { "Idle", "IdleLook", "RunLeft", "RunForward", "RunRight", "Jump", "Fire", "Reload", "ArmsFire" })
		{
			Play("clip Soldier " + clip + " 0.5");
		}
		Play("frames 2");
		return Find("Soldier").GetComponent<SageController>();
	}

	// The clip's weight, 0 while it does not play.
	protected float Weight(string clip)
	{
		AnimationState state = Find("Soldier").animation[clip];
		return state.enabled ? state.weight : 0f;
	}

	protected GameObject Find(string name)
	{
		foreach (GameObject go in Engine.AllObjects())
		{
			if (go.name == name) return go;
		}
		return null;
	}

	protected int CountObjects(string name)
	{
		int n = 0;
		foreach (GameObject go in Engine.AllObjects()) if (go.name == name) n++;
		return n;
	}

	public virtual void Dispose()
	{
		Console.SetOut(m_console);
		Engine.Reset();
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", null);
		try { Directory.Delete(Folder, true); } catch (IOException) { }
	}
}
