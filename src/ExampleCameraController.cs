using UnityEngine;

public class ExampleCameraController : MonoBehaviour {

	GameObject player ;
	
	// Use this for initialization	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The player is spawned after this camera exists, so the lookup repeats each frame until a
		// tagged object is found.
		if(player== null) {
			player = GameObject.FindGameObjectWithTag("Player");
		}
		else{
			transform.position = new Vector3(player.transform.position.x+5,transform.position.y,transform.position.z);
		}
	}
}
