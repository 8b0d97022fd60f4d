/*
 * At start, shows the object if active is set, and does the opposite when the current language
 * equals ignoreLanguage.
 */
using UnityEngine;

public class LocalizeGameObj : MonoBehaviour {

	public bool active = false;

	public string ignoreLanguage;
	void Start()
	{
		if(Localization.language == ignoreLanguage)
		{
			gameObject.SetActive(!active);
		}else{
			gameObject.SetActive(active);
		}
	}

	void Update () {
	
	}
}
