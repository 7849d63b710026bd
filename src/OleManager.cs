/*
 * Keeps a pool of ole indicators: each slot in the inspector list is filled in Awake with a fresh
 * prefab instance. PlayNextAvailableOle plays the first one whose Animation isn't playing at an
 * offset from the player; when every indicator is busy, it logs and skips.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class OleManager : MonoBehaviour {

	public Vector3 offsetFromPlayer;
	public List<OleIndicator> oleInstances;
	public GameObject olePrefab;
	
	public static OleManager _instance;

	void Awake(){
		_instance = this;
		PopulateOleInstances ();
	}

	void PopulateOleInstances(){
		for (int i = 0; i < oleInstances.Count; i++) {
			GameObject go = Instantiate ( olePrefab , Vector3.zero , Quaternion.identity ) as GameObject;
			oleInstances [i] = go.GetComponent<OleIndicator> ();
		}
	}

	public void PlayNextAvailableOle()
	{
		int i = -1;
		for (int j = 0; j < oleInstances.Count; j++) {
			if (!oleInstances [j].GetComponent<Animation> ().isPlaying) {
				i = j;
				// Setting j to Count ends the loop, so the lowest free index is used.
				j = oleInstances.Count;
			}
		}
		if (i == -1) {
			Debug.Log( "Cannot Use Ole. No Ole Instances Available." );
			return;
		}

		oleInstances[i].PlayOle ( offsetFromPlayer + GameManager._instance.GetPlayerPosition () );
	}
}
