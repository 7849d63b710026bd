/*
 * Broadcasts pause and resume to subscribed components; isPaused changes only when at least one
 * handler is subscribed, because each method otherwise does nothing.
 */
using UnityEngine;

public class GamePauseManager : MonoBehaviour {
	public System.Action onPause;
	public System.Action onResume;

	public static GamePauseManager _instance;

	public bool isPaused;

	void Awake(){
		_instance = this;
	}

	public void PauseGame(){
		if (onPause != null) { 
			onPause ();
			isPaused = true;
		}
	}

	public void ResumeGame(){
		if (onResume != null) {
			onResume ();
			isPaused = false;
		}
	}

	void OnApplicationPause(bool pauseStatus){
	}
}
