// Stand-in for the NGUI UI library (not NGUI itself): widgets, grid, toggle, button, camera,
// font and NGUITools. Widgets only keep their values; nothing is rendered.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	/// <summary>Instantiates prefab as a child of parent at local zero, no rotation, scale one.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		return go;
	}

	/// <summary>Detaches a GameObject (or a Transform's object) at once, then destroys it.</summary>
	public static void Destroy(UnityEngine.Object obj)
	{
		if (obj == null)
			return;

		GameObject go = obj as GameObject;
		if (go == null && obj is Transform)
			go = ((Transform)obj).gameObject;
		if (go != null)
		{
			go.transform.parent = null;
			UnityEngine.Object.Destroy(go);
		}
		else
		{
			UnityEngine.Object.Destroy(obj);
		}
	}
}

/// <summary>Shared base of everything with an alpha (the target of TweenAlpha).</summary>
public abstract class UIRect : MonoBehaviour
{
	public float alpha { get; set; } = 1f;
}

public class UILabel : UIRect
{
	public string text { get; set; } = "";
}

public class UISprite : UIRect
{
	float mFillAmount = 1f;

	public string spriteName { get; set; }

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Math.Clamp(value, 0f, 1f); }
	}
}

public class UITexture : UIRect
{
	public Texture mainTexture { get; set; }
}

public class UI2DSprite : UIRect
{
	public Sprite sprite2D { get; set; }

	/// <summary>The texture the sprite is cut from.</summary>
	public Texture mainTexture
	{
		get { return sprite2D != null ? sprite2D.texture : null; }
	}

	public void MakePixelPerfect()
	{
	}
}

public class UIPanel : UIRect
{
	public int depth { get; set; }
}

public class UIProgressBar : MonoBehaviour
{
	float mValue;

	/// <summary>Clamped to 0..1.</summary>
	public float value
	{
		get { return mValue; }
		set { mValue = Math.Clamp(value, 0f, 1f); }
	}
}

public class UIButton : MonoBehaviour
{
	public Sprite normalSprite2D { get; set; }

	/// <summary>Switches the object's collider (or, without one, this component) on or off.</summary>
	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return enabled && (col == null || col.enabled);
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null)
				col.enabled = value;
			else
				enabled = value;
		}
	}
}

public class UICamera : MonoBehaviour
{
	public bool useMouse = true;
	public bool useTouch = true;
}

public class UIFont : MonoBehaviour
{
	public UIFont replacement { get; set; }
}

/// <summary>Lays its children out left to right in one line, in cells 200 wide.</summary>
public class UIGrid : MonoBehaviour
{
	/// <summary>The children in hierarchy order, inactive ones too.</summary>
	public List<Transform> GetChildList()
	{
		var list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; i++)
			list.Add(t.GetChild(i));
		return list;
	}

	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index < list.Count ? list[index] : null;
	}

	public void Reposition()
	{
		int x = 0;
		foreach (Transform t in GetChildList())
		{
			Vector3 pos = new Vector3(200f * x++, 0f);
			pos.z = t.localPosition.z;
			t.localPosition = pos;
		}
	}
}

public class UIToggle : MonoBehaviour
{
	/// <summary>Toggles sharing a non-zero group are exclusive.</summary>
	public int group;

	public bool value { get; private set; }

	/// <summary>Checking a grouped toggle unchecks the other enabled toggles of its group.</summary>
	public void Set(bool state)
	{
		if (state && group != 0 && !value)
		{
			foreach (UIToggle other in UnityEngine.Object.FindObjectsOfType<UIToggle>())
			{
				if (other != this && other.group == group && other.enabled)
					other.value = false;
			}
		}
		value = state;
	}
}

/// <summary>Plays an atlas sprite animation; with no atlas here it does nothing.</summary>
public class UISpriteAnimation : MonoBehaviour
{
	public void ResetToBeginning()
	{
	}
}

/// <summary>Shows frames on the UI2DSprite of the same object at 20 frames a second, looping.</summary>
public class UI2DSpriteAnimation : MonoBehaviour
{
	public Sprite[] frames;

	int mIndex;
	float mUpdate;

	protected void Update()
	{
		if (frames == null || frames.Length == 0)
		{
			enabled = false;
		}
		else if (mUpdate < Time.time)
		{
			mUpdate = Time.time;
			mIndex = (mIndex + 1) % frames.Length;
			UpdateSprite();
		}
	}

	public void ResetToBeginning()
	{
		mIndex = 0;
		UpdateSprite();
	}

	void UpdateSprite()
	{
		mUpdate = Time.time + 1f / 20;
		UI2DSprite sprite = GetComponent<UI2DSprite>();
		if (sprite != null && frames != null && mIndex < frames.Length)
			sprite.sprite2D = frames[mIndex];
	}
}
