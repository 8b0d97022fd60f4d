/*
 * At start, swaps a UITexture's texture or a UI2DSprite's sprite for a per-language asset. The
 * asset is loaded from Resources at "localization/<language>/<name>", using the current texture's
 * name as the key. The three static loaders build that same path for a generic type, a Sprite or a
 * Texture, and return null when nothing is found.
 */
using UnityEngine;

public class Sp2dLocalize : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (GetComponent<UITexture>())
        {
            // A language without the asset keeps the original image.
            Texture texture = GetTexture(GetComponent<UITexture>().mainTexture.name);
            if (texture != null) GetComponent<UITexture>().mainTexture = texture;
        }
        else if (GetComponent<UI2DSprite>())
        {
            Sprite sprite = GetSp2D(GetComponent<UI2DSprite>().mainTexture.name);
            if (sprite != null) GetComponent<UI2DSprite>().sprite2D = sprite;

            if (GetComponent<UIButton>())
            {
                // This runs whether or not a localized sprite was found, so the button's normal
                // state matches the sprite currently shown.
                GetComponent<UIButton>().normalSprite2D = GetComponent<UI2DSprite>().sprite2D;
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public static T GetObject<T>(string name) where T : UnityEngine.Object
    {
        return Resources.Load<T>("localization/" + Localization.language + "/" + name);
    }

    public static Sprite GetSp2D(string name)
    {
        return Resources.Load<Sprite>("localization/" + Localization.language + "/" + name);
    }

    public static Texture GetTexture(string name)
    {
        return Resources.Load<Texture>("localization/" + Localization.language + "/" + name);
    }
}
