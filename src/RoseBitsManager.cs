/*
 * Pools RoseBit objects that fly from the player's screen position to a RoseFiller. On each pickup
 * it takes an inactive pooled bit, or creates one when none is free, and throws it along with
 * every dummy bit. Awake creates ten of those dummies. Repurposing sends every active bit and
 * every dummy to a new filler and colour. The static _instance is set in Awake, so other classes
 * should use it only after that.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RoseBitsManager : MonoBehaviour {
	public List<RoseBit> roseBits;
	public List<RoseBit> dummyBits;
	public GameObject roseBitPrefab;
	public static RoseBitsManager _instance;

	void Awake () {
		_instance = this;
		CreateDummyBits();
	}

	public void CreateAndTargetRoseBit(RoseFiller fillerTarget, Color color) {
		Vector3 startingPos = GameManager._instance.playerController.GetScreenPosition();
		RoseBit availableBit = GetNextAvailableRoseBit();
		availableBit.SpawnAndThrowBit(startingPos, fillerTarget.transform.position, color, fillerTarget);

		for(int i = 0; i < dummyBits.Count; i++) {
			dummyBits[i].SpawnAndThrowBit(startingPos, fillerTarget.transform.position, color, fillerTarget);
		}
	}

	public void RepurposeActiveBitsToTarget(RoseFiller fillerTarget, Color color) {
		// GetActiveRoseBits builds a new list on each call, and this loop calls it twice per pass.
		for(int i = 0; i < GetActiveRoseBits().Count; i++) {
			GetActiveRoseBits()[i].RepurposeRose(fillerTarget.transform.position, color, fillerTarget);
		}
		for(int i = 0; i < dummyBits.Count; i++) {
			dummyBits[i].RepurposeRose(fillerTarget.transform.position, color, fillerTarget);
		}
	}

	/// <summary>
	/// Returns the last active bit aimed at the filler, or logs and returns null if no bit matches.
	/// </summary>
	RoseBit GetActiveBitWithTarget(RoseFiller fillerTarget) {
		RoseBit rosebitReturn = null;
		for(int i = 0; i < roseBits.Count; i++) {
			if(roseBits[i].gameObject.activeSelf && roseBits[i].fillerTarget == fillerTarget) {
				rosebitReturn = roseBits[i];
			}
		}
		if(rosebitReturn == null) {
			Debug.Log("Wait, what? How the hell did that happen what the shit");
		}
		return rosebitReturn;
	}

	/// <summary>
	/// A bit counts as free whenever its GameObject is inactive, because activeSelf is the only
	/// in-use marker.
	/// </summary>
	RoseBit GetNextAvailableRoseBit () {
		RoseBit availableRoseBit = null;
		for(int i = 0; i < roseBits.Count; i++) {
			if(roseBits[i].gameObject.activeSelf == false) {
				availableRoseBit = roseBits[i];
				// Setting i to Count ends the loop at the first inactive bit.
				i = roseBits.Count; // break loop
			}
		}
		if(availableRoseBit == null) {
			availableRoseBit = SpawnNewBit();
		}
		return availableRoseBit;
	}

	List<RoseBit> GetActiveRoseBits() {
		List<RoseBit> activeBits = new List<RoseBit>();
		for(int i = 0; i < roseBits.Count; i++) {
			if(roseBits[i].gameObject.activeSelf) {
				activeBits.Add(roseBits[i]);
			}
		}
		return activeBits;
	}

	RoseBit SpawnNewBit() {
		// New bits start inactive and parented here, so they are both available and kept in
		// roseBits for reuse.
		var newBitGo = Instantiate(roseBitPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		newBitGo.SetActive(false);
		newBitGo.transform.parent = this.transform;
		roseBits.Add(newBitGo.GetComponent<RoseBit>());
		return newBitGo.GetComponent<RoseBit>();
	}

	RoseBit SpawnNewDummyBit() {
		var newBitGo = Instantiate(roseBitPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		newBitGo.SetActive(false);
		newBitGo.transform.parent = this.transform;
		var bitRef = newBitGo.GetComponent<RoseBit>();
		// Dummies are flagged, scaled by 1.5 and kept only in dummyBits, outside the pool searched
		// for free bits.
		bitRef.isDummied = true;
		newBitGo.transform.localScale = Vector3.one * 1.5f;
		dummyBits.Add(newBitGo.GetComponent<RoseBit>());
		newBitGo.name = "DummyBit";
		return bitRef;
	}

	void CreateDummyBits() {
		for(int i = 0; i < 10; i++) {
			SpawnNewDummyBit();
		}
	}
}
