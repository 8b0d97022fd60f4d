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
	protected UI_Ingame ui;

	protected GameTest()
	{
		dataDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataDir);
		Host.Reset();
		Host.SceneLoader = null;
		NewProcess();
		PelraRaPlugin.PermissionGranted = false;
		PelraRaPlugin.GrantWhenAsked = true;
		PelraRaPlugin.PermissionRequests = 0;
		Application.logMessageReceived += OnLog;
	}

	/// <summary>
	/// Static game state outlives the engine's objects: put it back as a new process has it, so a
	/// boot then loads only what the save holds.
	/// </summary>
	protected static void NewProcess()
	{
		UIManager.loadingScene = UIManager.Scene.main;
		PDataBase.Init();
		PData.Init();
		PData.Lv = 0;
		PData.Exp = 0;
		PData.AppleLv = 0;
		PData.ItemRegenLv = 0;
		PData.isOpenLv5 = false;
		PData.appleTimer = 0;
		PData.dailyReward = default(DateTime);
		PDataBase.isADFree = false;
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

	/// <summary>Boots with the scenes built on request until the intro (or, without permission, the logo) stands.</summary>
	protected void BootToIntro(bool permissionGranted = true)
	{
		PelraRaPlugin.PermissionGranted = permissionGranted;
		Scenes.LoadOnRequest();
		Boot();
		Host.Frame();
		logs.Clear();
	}

	/// <summary>
	/// Boots to the intro, where the loaded save is given the prolog and tutorials cleared and
	/// today's daily reward taken; prepare may change it; then the start button is pressed.
	/// </summary>
	protected UI_Ingame StartGame(Action prepare = null, string startButton = "시작하기")
	{
		BootToIntro();
		PDataBase.isClearProlog = true;
		for (int i = 0; i < PDataBase.isClearTutorial.Length; i++) PDataBase.isClearTutorial[i] = true;
		PData.dailyReward = DateTime.Now;
		prepare?.Invoke();
		Scenes.Click(UnityEngine.Object.FindObjectOfType<UI_Intro>(), startButton);
		Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<UI_Ingame>() != null, 10f));
		Host.Frame();
		return ui = UnityEngine.Object.FindObjectOfType<UI_Ingame>();
	}

	protected bool PanelOpen(UI_Ingame.Panel panel)
	{
		return ui.goPanel.transform.Find("Panel_" + panel).gameObject.activeSelf;
	}

	protected static int Gold
	{
		get { return PDataBase.asset[0].Value; }
	}

	/// <summary>The shared popup's text while it is shown, else null.</summary>
	protected static string PopupText
	{
		get { return FenbeNia.UIFramework.Instance.popup.activeSelf ? FenbeNia.UIFramework.Instance.label.GetComponent<UILabel>().text : null; }
	}

	public virtual void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		Host.Reset();
		Host.SceneLoader = null;
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}
}
