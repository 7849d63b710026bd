/*
 * Asks Unity for a 60 frames per second target once at startup.
 */
using UnityEngine;

public class ForceFPS : MonoBehaviour {

	void Start () 
	{
		Application.targetFrameRate = 60;
	}
}
