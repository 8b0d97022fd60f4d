/*
 * Plays a named sound through UIManager, letting it overlap running sounds.
 */
using UnityEngine;
using FenbeNia;

public class AudioControl : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}


	public void PlayAudio(string s){
        UIManagerBase<UIManager>.AudioPlay(s,true);
	}
}
