/*
 * Shows the object's MeshRenderer for a set time: Open stores the duration and starts a coroutine
 * that enables the renderer, waits that many seconds, then disables it.
 */
using UnityEngine;
using System.Collections;

public class BillboardedWarning : MonoBehaviour {
	private MeshRenderer meshrenderer;
	public float onDuration;

	public void Open (float duration) {
		meshrenderer = GetComponent<MeshRenderer>();
		onDuration = duration;
		StartCoroutine(OpenAndClose());
	}

	IEnumerator OpenAndClose () {
		meshrenderer.enabled = true;

		//Stay duration time.
		yield return new WaitForSeconds(onDuration);

		meshrenderer.enabled = false;
	}
}
