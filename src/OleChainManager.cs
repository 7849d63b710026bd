/*
 * Start and Update are empty, so attaching this component changes nothing at runtime.
 */
using UnityEngine;
using UnityEngine.UI;

public class OleChainManager : MonoBehaviour {
	void Start () {
	}
	
	void Update () {
	}
}
