using UnityEngine;

/// <summary>
/// Message layer for coupon results. It usually waits inactive in the scene: callers Set the text
/// and then activate it, and its close button hides it again.
/// </summary>
public class AlertLayer : MonoBehaviour
{
	static AlertLayer instance;

	public UILabel label;

	/// <summary>
	/// Found even while inactive: Awake registers an active one, otherwise every active root is
	/// searched including its inactive children.
	/// </summary>
	public static AlertLayer Instance
	{
		get
		{
			if (instance == null)
			{
				foreach (Transform t in FindObjectsOfType<Transform>())
				{
					if (t.parent != null)
						continue;

					AlertLayer[] layers = t.GetComponentsInChildren<AlertLayer>(true);
					if (layers.Length > 0)
					{
						instance = layers[0];
						break;
					}
				}

				if (instance == null)
					Debug.LogError("[ PrinoTo F/W Log ] AlertLayer(Component) instance not found.");
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	public void Set(string text)
	{
		label.text = text;
	}

	public void OnClick(GameObject gui)
	{
		print("[ PrinoTo F/W Log ] " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " : " + gui.name);

		if (gui.name == "close")
		{
			gameObject.SetActive(false);
		}
	}
}
