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

	protected GameObject Find(string name)
	{
		foreach (GameObject go in Engine.AllObjects())
		{
			if (go.name == name) return go;
		}
		return null;
	}

	public virtual void Dispose()
	{
		Console.SetOut(m_console);
		Engine.Reset();
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", null);
		try { Directory.Delete(Folder, true); } catch (IOException) { }
	}
}
