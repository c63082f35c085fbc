// Base of the tests: each test starts the engine afresh with its own PlayerPrefs file and score
// file, and fails when a script threw (the engine logs such errors and goes on, as the player would).
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string Folder;
	readonly StringWriter errors = new StringWriter();
	readonly TextWriter oldError = Console.Error;

	protected GameTest()
	{
		Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Folder);
		PlayerPrefs.FilePath = Path.Combine(Folder, "prefs.json");
		Environment.SetEnvironmentVariable("FB_SCORES_FILE", Path.Combine(Folder, "scores.json"));
		Environment.SetEnvironmentVariable("FB_USER_ID", null);
		Environment.SetEnvironmentVariable("FB_USER_NAME", null);
		// The Facebook stand-in keeps its sign-in for the whole process, as the SDK does.
		foreach (string name in new[] { "IsInitialized", "IsLoggedIn" })
			typeof(FB).GetProperty(name).SetValue(null, false);
		typeof(FB).GetProperty("UserId").SetValue(null, "");
		Engine.Reset();
		SaveManager.ListScore.Clear();
		Util.CurrentColor = Color.white;
		UnityEngine.Random.seed = 1;
		Console.SetError(errors);
	}

	/// <summary>
	/// Signs in as a local user with a score board of the given entries (id, name, score).
	/// </summary>
	protected void SignIn(string userId, params object[] scores)
	{
		Environment.SetEnvironmentVariable("FB_USER_ID", userId);
		Environment.SetEnvironmentVariable("FB_USER_NAME", "Me");
		string data = "";
		for (int i = 0; i < scores.Length; i += 3)
			data += (data.Length > 0 ? "," : "") + "{\"user\":{\"id\":\"" + scores[i] + "\",\"name\":\"" + scores[i + 1] + "\"},\"score\":" + scores[i + 2] + "}";
		File.WriteAllText(Path.Combine(Folder, "scores.json"), "{\"data\":[" + data + "]}");
	}

	/// <summary>
	/// From the title to the menu of GameScene, as a player does: wait for the start button, press it.
	/// </summary>
	protected void OpenMenu()
	{
		Host.Start();
		Host.Frames(10);
		Assert.True(Host.Click("BtnStart"));
		Host.Frames(60);
	}

	/// <summary>
	/// The player of the running game scene.
	/// </summary>
	protected static PlayerEntity_Scripts Player
	{
		get { return CharacterManager.Instance.player; }
	}

	/// <summary>
	/// The text of the active label of that name.
	/// </summary>
	protected static string Label(string name)
	{
		return Host.Find(name).GetComponent<UILabel>().text;
	}

	/// <summary>
	/// The texts of the language in use.
	/// </summary>
	protected static TextGame Texts
	{
		get { return LocalizationManager.Instance.TextInGame; }
	}

	/// <summary>
	/// Runs the action and returns what the scripts and the stand-ins printed meanwhile (the sounds
	/// the audio stand-in played among them).
	/// </summary>
	protected static string Output(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(old); }
		return output.ToString();
	}

	public void Dispose()
	{
		Console.SetError(oldError);
		Engine.Reset();
		try { Directory.Delete(Folder, true); } catch (IOException) { }
		Assert.Equal("", errors.ToString());
	}
}
