/*
 * Draws a top-right button that opens the Facebook like page, and logs a message whenever the
 * reward callback fires.
 */
using UnityEngine;

public class Day7FacebookAPISample : MonoBehaviour 
{

	void OnGUI()
	{
		Rect buttonRect = new Rect(Screen.width - 200,0,200,100);
		if(GUI.Button(buttonRect,"페북 좋아요!!"))
		{
			Day7FacebookAPI.Instance.OpenDay7FacebookAPI();
		}

	}

    void OnEnable()
    {
		Day7FacebookAPI.Instance.OnReward += Day7FacebookAPIOnReward;
    }

    void OnDisable()
    {
		// Detaching the handler here stops a disabled sample from still receiving reward calls.
		Day7FacebookAPI.Instance.OnReward -= Day7FacebookAPIOnReward;
    }

    private void Day7FacebookAPIOnReward()
    {
		Debug.LogError("보상지급!!");
    }
}
