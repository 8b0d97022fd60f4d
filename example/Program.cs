/*
 * Builds the first scene's framework objects under one root, then runs the host until a scene has
 * been loaded or the limit of 30 runs out, and prints what the framework loaded. MainScene.Build
 * hangs each manager on its own named child of FrameworkRoot, and BuildUIFramework wires the
 * UIFramework's popup, buttons and loading bar. Main sets the scene loader before building, so a
 * load requested during startup is printed.
 */
using System;
using FenbeNia;
using UnityEngine;

/// <summary>
/// The first scene's framework objects, built as the engine would build them from the scene.
/// </summary>
public static class MainScene
{
	public static GameObject Build()
	{
		GameObject root = new GameObject("FrameworkRoot");
		root.AddComponent<FrameworkRoot>();
		StorageManager storage = Child(root, "StorageManager").AddComponent<StorageManager>();
		// As the scene sets it: no caller hands the backup file a graph.
		storage.saveBackupFile = false;
		Child(root, "XMLTableManager").AddComponent<XMLTableManager>();
		BuildUIFramework(Child(root, "UIFramework"));
		Child(root, "AudioController").AddComponent<AudioController>();
		Child(root, "BecomeOfferwallAds").AddComponent<BecomeOfferwallAds>();
		Child(root, "BecomeVideoAds").AddComponent<BecomeVideoAds>();
		Child(root, "Day7FacebookAPI").AddComponent<Day7FacebookAPI>();
		Child(root, "UIManager").AddComponent<UIManager>();
		return root;
	}

	static void BuildUIFramework(GameObject go)
	{
		UIFramework ui = go.AddComponent<UIFramework>();
		ui.popup = Child(go, "popup");
		ui.popupSkin = Child(ui.popup, "popupSkin");
		ui.label = Child(ui.popup, "label");
		ui.label.AddComponent<UILabel>();
		// btn[0] gets only an Ok child, while btn[1] gets both Ok and Cancel.
		ui.btn = new GameObject[] { Child(ui.popup, "btn1"), Child(ui.popup, "btn2") };
		Child(ui.btn[0], "PRINOTO_PopupOk");
		Child(ui.btn[1], "PRINOTO_PopupOk");
		Child(ui.btn[1], "PRINOTO_PopupCancel");
		ui.litRotAni = Child(ui.popup, "litRotAni");
		// The progress bar sits one level deeper, under loadingRoot.
		ui.loading = Child(Child(go, "loadingRoot"), "loading").AddComponent<UIProgressBar>();
		ui.loadingSprite = Child(go, "loadingSprite");
		ui.bgAlphaSceneStart = Child(go, "bgAlphaSceneStart");
		// Both start inactive, as in the scene.
		ui.popup.SetActive(false);
		ui.bgAlphaSceneStart.SetActive(false);
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}
}

public static class Program
{
	public static int Main()
	{
		Host.SceneLoader = name => Console.WriteLine("[example] scene asked for: " + name);
		MainScene.Build();
		bool asked = Host.RunUntil(() => Host.LoadedScenes.Count > 0, 30f);
		XMLTableManager tables = XMLTableManager.Instance;
		Console.WriteLine("[example] tables loaded: items " + Length(tables.itemTable) + ", levels " + Length(tables.lvTable) + ", endings " + Length(tables.endingTable));
		Console.WriteLine("[example] save: level " + PData.Lv + ", gold " + PDataBase.asset[0].Value);
		Console.WriteLine("[example] ad plugin initialised: " + BecomeAdPlugin.Instance.isInitSuccess);
		Console.WriteLine("[example] next scene: " + (asked ? string.Join(", ", Host.LoadedScenes) : "none"));
		Host.Quit();
		// The exit code is 0 only when a scene was loaded within the limit.
		return asked ? 0 : 1;
	}

	/// <summary>
	/// A table that never loaded is null and counts as 0, so the report still prints.
	/// </summary>
	static int Length(Array a)
	{
		return a == null ? 0 : a.Length;
	}
}
