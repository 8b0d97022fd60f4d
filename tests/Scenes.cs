using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The logo, intro and in-game scenes' objects, built as the engine would build them from the
/// scenes. The in-game scene is filled by reflection: every public object, widget or array field
/// of UI_Ingame (and of the UI_Char, UI_Card and UI_EndingGridItem components it holds) gets
/// child objects with the right component, under the panel its name prefix names.
/// </summary>
public static class Scenes
{
	const int DefaultArrayLength = 4;

	static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>
	{
		{ "upgradePu_SpItem", 3 }, { "room_GoCardParent", 3 }, { "upgradePu_LblLv", 5 }, { "upgradePu_LblDesc", 5 },
		{ "upgradePu_LblPrice", 5 }, { "upgradePu_GoBtn", 5 }, { "history_LblInfo", 6 }, { "dialog_char", 3 },
		{ "applePu_GoType", 3 }, { "upgradePu_goType", 2 }, { "lvupPu_GoTypeLv6", 2 }, { "applePu_GoTypeResult", 2 },
		{ "main_TxReadyRes", 2 }, { "finalCharTxSource", 3 }, { "upgradePu_LblLvup", 3 },
		// UI_Char's parts
		{ "charType", 2 }, { "body", 2 }, { "body_after", 2 }, { "getItemBodyAni", 2 }, { "face", 3 }, { "hair", 3 },
	};

	// Object fields the scene keeps active; every other GameObject field starts inactive and the
	// game switches it on.
	static readonly HashSet<string> ActiveObjects = new HashSet<string>
	{
		"goPanel", "panelSpring", "tutorialPage_GoPanelSpring", "ending_GoGrid", "room_GoGrid", "room_GoCardParent",
		"goHUD", "upgradePu_GoBtn", "main_tabs", "character", "charType", "chars",
	};

	// Fields without a panel prefix that sit on a panel.
	static readonly Dictionary<string, string> PanelOf = new Dictionary<string, string>
	{
		{ "panelSpring", "main" }, { "itemPrefab", "main" }, { "adRemoveMent", "assetChgPu" }, { "coupon", "assetChgPu" },
	};

	/// <summary>Makes Host.SceneLoader build logo, intro and ingame when the game asks for them.</summary>
	public static void LoadOnRequest()
	{
		Host.SceneLoader = name =>
		{
			if (name == "logo") BuildLogo();
			else if (name == "intro") BuildIntro();
			else if (name == "ingame") BuildIngame();
		};
	}

	/// <summary>Sends OnClick as an NGUI button does: the scene's active object of that name, or a new one.</summary>
	public static void Click(Component target, string buttonName)
	{
		GameObject button = GameObject.Find(buttonName);
		bool made = button == null;
		if (made) button = new GameObject(buttonName);
		target.SendMessage("OnClick", button);
		if (made) UnityEngine.Object.Destroy(button);
	}

	public static GameObject BuildLogo()
	{
		GameObject go = new GameObject("permission");
		go.SetActive(false);
		go.AddComponent<permission>().layer = Child(go, "layer", false);
		go.SetActive(true);
		return go;
	}

	public static UI_Intro BuildIntro()
	{
		GameObject go = new GameObject("UI_Intro");
		go.SetActive(false);
		UI_Intro intro = go.AddComponent<UI_Intro>();
		intro.assetChgPu_LblPDAsset = new[] { Child(go, "gold0").AddComponent<UILabel>(), Child(go, "gold1").AddComponent<UILabel>() };
		intro.assetChgPu_GoClear = Enumerable.Range(0, 4).Select(i => Child(go, "clear" + i, false)).ToArray();
		go.SetActive(true);
		return intro;
	}

	public static UI_Ingame BuildIngame()
	{
		GameObject root = new GameObject("UI Root");
		root.SetActive(false);
		GameObject camera = Child(root, "Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		GameObject hud = Child(root, "HUD");
		UI_Ingame ui = Child(root, "UI_Ingame").AddComponent<UI_Ingame>();
		ui.goPanel = Child(root, "goPanel");
		var panels = new Dictionary<string, GameObject>();
		foreach (string panel in Enum.GetNames(typeof(UI_Ingame.Panel)))
			panels[panel] = Child(ui.goPanel, "Panel_" + panel, panel == "main");
		Child(Child(panels["history"], "kkoShareSet"), "share");

		Fill(ui, name =>
		{
			string panel;
			if (!PanelOf.TryGetValue(name, out panel)) panel = name.Split('_')[0];
			return panels.ContainsKey(panel) ? panels[panel] : hud;
		});

		ui.main_char.GetComponent<UIPanel>().depth = 5;
		ui.itemPrefab = Host.CreatePrefab("itemPrefab");
		Child(ui.itemPrefab, "item");
		ui.itemPrefab.AddComponent<UI_Item>();
		ui.room_GoCardPrefab = CardPrefab();
		ui.ending_GoGridItem = EndingGridItemPrefab();
		ui.ending_GoGrid.AddComponent<UIGrid>();
		for (int i = 0; i < 4; i++)
			Child(ui.main_tabBtnGrid.gameObject, "tab" + i).AddComponent<UIToggle>().group = 1;
		for (int i = 0; i < 3; i++)
			Fill(Child(ui.cardPu_Grid.gameObject, "card" + i).AddComponent<UI_Card>(), null);
		for (int i = 0; i < 6; i++)
			Child(ui.history_grid.gameObject, "slide" + i).AddComponent<UISprite>();
		Child(ui.history_GoType[1], "lock").AddComponent<UISprite>();
		ui.main_GoReady.AddComponent<Collider>();
		ui.main_LblReady.gameObject.AddComponent<TweenAlpha>();
		ui.main_TxReady.gameObject.AddComponent<TweenAlpha>();
		ui.dialog_LblLine.gameObject.AddComponent<TweenAlpha>();
		foreach (GameObject fade in ui.dialog_GoFade) fade.AddComponent<TweenAlpha>().duration = 0.5f;
		AddChar(ui.dialog_char[0]);
		for (int i = 1; i < 3; i++)
		{
			ui.dialog_char[i].AddComponent<UITexture>();
			ui.dialog_char[i].AddComponent<TweenRotation>().enabled = false;
			ui.dialog_char[i].AddComponent<TweenPosition>().enabled = false;
		}
		Child(ui.dialog_TrHUDType.gameObject, "hud0");
		Child(ui.dialog_TrHUDType.gameObject, "hud1");
		AddChar(ui.applePu_GoTypeChar[0]);
		ui.applePu_GoType[2].AddComponent<Animation>();
		Child(ui.applePu_GoTypeResult[1], "bomb");
		GameObject failure = Child(ui.applePu_GoTypeResult[1], "failure");
		failure.AddComponent<UI2DSprite>();
		failure.AddComponent<UI2DSpriteAnimation>().frames = new Sprite[3];
		ui.room_GoGrid.AddComponent<Animation>();
		ui.final_LblLv6Price.transform.parent = Child(panels["final"], "btnLv6").transform;
		ui.final_LblLv6Price.transform.parent.gameObject.AddComponent<UITexture>();
		foreach (GameObject button in ui.upgradePu_GoBtn)
		{
			button.AddComponent<Collider>();
			button.AddComponent<UIButton>();
		}
		root.SetActive(true);
		return ui;
	}

	static GameObject CardPrefab()
	{
		GameObject prefab = Host.CreatePrefab("card");
		Fill(prefab.AddComponent<UI_Card>(), null);
		return prefab;
	}

	static GameObject EndingGridItemPrefab()
	{
		GameObject prefab = Host.CreatePrefab("endingGridItem");
		UI_EndingGridItem item = prefab.AddComponent<UI_EndingGridItem>();
		Fill(item, null);
		item.lblPrice.transform.parent = Child(prefab, "btnPrice").transform;
		item.lblPrice.transform.parent.gameObject.AddComponent<UISprite>();
		AddChar(item.chars);
		return prefab;
	}

	/// <summary>
	/// Gives every empty public GameObject, Transform, component or Texture field of owner (or
	/// array of them) new objects, each with that component, placed under parentOf(field name) or
	/// else under the owner's own object.
	/// </summary>
	static void Fill(Component owner, Func<string, GameObject> parentOf)
	{
		foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = field.FieldType;
			Type element = type.IsArray ? type.GetElementType() : type;
			if (!typeof(UnityEngine.Object).IsAssignableFrom(element))
				continue;
			Array array = field.GetValue(owner) as Array;
			if (type.IsArray ? array != null && array.Length > 0 : field.GetValue(owner) as UnityEngine.Object != null)
				continue;

			GameObject parent = parentOf != null ? parentOf(field.Name) : owner.gameObject;
			if (!type.IsArray)
			{
				field.SetValue(owner, Make(element, parent, field.Name));
				continue;
			}
			int length;
			if (!ArrayLengths.TryGetValue(field.Name, out length)) length = DefaultArrayLength;
			array = Array.CreateInstance(element, length);
			for (int i = 0; i < length; i++)
				array.SetValue(Make(element, parent, field.Name + i), i);
			field.SetValue(owner, array);
		}
	}

	static object Make(Type type, GameObject parent, string name)
	{
		string field = name.TrimEnd("0123456789".ToCharArray());
		if (type == typeof(Texture))
			return new Texture { name = name };
		if (field == "particleGetItem")
			return Host.CreatePrefab(name);
		GameObject go = Child(parent, name, type != typeof(GameObject) || ActiveObjects.Contains(field));
		if (type == typeof(GameObject))
			return go;
		if (type == typeof(Transform))
			return go.transform;
		if (type == typeof(UI_Char))
			return AddChar(go);
		return go.AddComponent(type);
	}

	/// <summary>A character on its own panel, with its sprites, its mover and the slot under style 3.</summary>
	static UI_Char AddChar(GameObject go)
	{
		go.AddComponent<UIPanel>();
		UI_Char character = go.AddComponent<UI_Char>();
		Fill(character, null);
		character.character.AddComponent<TweenPosition>();
		character.body_after[1].gameObject.AddComponent<TweenAlpha>();
		Child(character.style[3].gameObject, "h_a1", false);
		return character;
	}

	static GameObject Child(GameObject parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}
}
