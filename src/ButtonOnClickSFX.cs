/*
 * Plays a sound effect through SFXManager each time the Button on the same object is clicked.
 */
using UnityEngine;

public class ButtonOnClickSFX : MonoBehaviour {
	public AudioClip clip;
	// Use this for initialization
	void Start () {
		// The click listener is added only if an SFXManager instance exists when Start runs.
		if(SFXManager.GetInstance() != null) {
			GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => PlayOnClick());
		}
	}

	void PlayOnClick () {
		Debug.Log("ButtonOnClickSFX");
		SFXManager.PlayOneShot(clip, 1.0f);
	}
}
