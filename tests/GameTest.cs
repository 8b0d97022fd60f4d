using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the engine afresh with its own persistent data folder, as a new install.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataDir;
	protected readonly List<string> logs = new List<string>();

	protected GameTest()
	{
		dataDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataDir);
		Host.Reset();
		Host.SceneLoader = null;
		PelraRaPlugin.PermissionGranted = false;
		PelraRaPlugin.GrantWhenAsked = true;
		Application.logMessageReceived += OnLog;
	}

	void OnLog(string condition, string stackTrace, LogType type)
	{
		logs.Add(type + ": " + condition);
	}

	/// <summary>Boots the first scene and runs until the next scene is asked for.</summary>
	protected void Boot()
	{
		MainScene.Build();
		Assert.True(Host.RunUntil(() => Host.LoadedScenes.Count > 0, 10f));
	}

	public virtual void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		Host.Reset();
		Host.SceneLoader = null;
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}
}
