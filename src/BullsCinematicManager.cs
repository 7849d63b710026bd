/*
 * Plays a scripted intro as a chain of coroutines, with each callback starting the next step.
 * Valraro jumps from A to B with the camera following, jumps on toward C and picks up the sword;
 * then the bulls appear and the camera pans to them. Durations come from clip lengths read in
 * Start. The lookAtValraro and lookAtBulls flags are read every frame by every running
 * LerpFromAtoB and decide how it rotates what it moves. Pressing R reloads the scene.
 */
using UnityEngine;
using System.Collections;

public class BullsCinematicManager : MonoBehaviour {

	public GameObject[] bullInstances;
	public bool lookAtValraro;
	public bool lookAtBulls;
	public Transform valraroObject;
	public Transform bullsObject;
	public GameObject swordObject;
	public GameObject swordObjectHeld;
	public GameObject handsObject;

	public Transform valraroPosA;
	public Transform valraroPosB;
	public Transform valraroPosC;

	public Transform cameraPosStart;
	public Transform cameraPosSword;
	public Transform cameraPosBull;

	public Animation valraroAnim;

	float jumpTime=0;
	float powerupTime=0;
	
	void Update(){
		if (Input.GetKeyDown (KeyCode.R)){
			Application.LoadLevel(Application.loadedLevelName);
		}
	}

	void Start () {
		// Twice the clip length matches the 2x wait on the first jump, so camera and Valraro arrive
		// as its callback fires.
		jumpTime = valraroAnim ["Jump"].length*2;
		powerupTime = valraroAnim ["OnPickupSword_ShowSword"].length;
		ValraroJumpForward_A (); 

	}
	
	void ValraroJumpForward_A(){
		StartCoroutine (LerpFromAtoB(Camera.main.transform,cameraPosStart, cameraPosSword, jumpTime,null));
		StartCoroutine (LerpFromAtoB(valraroObject, valraroPosA, valraroPosB, jumpTime, null));
		StartCoroutine (WaitForAnimationAndPlay (valraroAnim, "Jump", 2f, OnFinish_JumpA));
	}

	void OnFinish_JumpA(){
		ValraroJumpForward_B ();
	}

	void ValraroJumpForward_B( ){
		// This move lasts 2.4 jump clips but the callback fires after one, so the sword pickup
		// begins while Valraro is still travelling to C.
		StartCoroutine (LerpFromAtoB (valraroObject, valraroPosB, valraroPosC, jumpTime*1.2f, null));
		StartCoroutine (WaitForAnimationAndPlay (valraroAnim, "Jump", 1f, OnFinish_JumpB));
	}
	
	void OnFinish_JumpB(){
		ValraroGetSword ();
	}
	
	void ValraroGetSword( ){
		// Ref1 snapshots the sword's starting pose, so the lerp keeps a fixed start while the
		// sword itself moves.
		GameObject ref1 = new GameObject ();
		ref1.transform.position = swordObject.transform.position;
		ref1.transform.rotation = swordObject.transform.rotation;
		StartCoroutine (WaitForAnimationAndPlay (valraroAnim, "OnPickupSword_ShowSword", 1.25f, OnFinish_GetSword));
		// The sword travels for 0.1 s, then OnFinishSwordLerp parents it to the hands and copies
		// swordObjectHeld's local pose, snapping it into the grip.
		StartCoroutine (LerpFromAtoB_Sword (swordObject.transform, ref1.transform, swordObjectHeld.transform, 0.1f, OnFinishSwordLerp));
	}

	void OnFinishSwordLerp(   ){
		swordObject.transform.parent = handsObject.transform;
		swordObject.transform.localPosition = swordObjectHeld.transform.localPosition;
		swordObject.transform.localRotation = swordObjectHeld.transform.localRotation;
	}

	void OnFinish_GetSword(  ){
		// Flipping the flags here makes every LerpFromAtoB still running blend rotation between
		// its endpoints instead of facing Valraro.
		lookAtValraro = false;
		lookAtBulls = true;
		PanToBulls ();
	}
	
	void PanToBulls( ){
		// The sword is parented under the hands by now, so deactivating the hands hides the sword
		// too.
		handsObject.SetActive (false);
		for (int i =0;i<bullInstances.Length;i++)
		bullInstances [i].SetActive (true);
		
		StartCoroutine (WaitForAnimationAndPlay (valraroAnim, "lookAtBulls", 1f, null));
		StartCoroutine (LerpFromAtoB (Camera.main.transform, cameraPosSword, cameraPosBull, 1f, OnFinish_PanToBulls));
	}

	void OnFinish_PanToBulls(  ){
		Debug.Log (Time.timeSinceLevelLoad);
	}

	IEnumerator LerpFromAtoB_Sword(Transform toMove, Transform a, Transform b, float duration, System.Action onFinish){

		float lerpStep = 0.0f;
		float lerpTime = 0.0f;
		
		while(lerpStep < 1.0f){
			lerpTime += Time.deltaTime;
			lerpStep = lerpTime / duration;
			
			toMove.position = Vector3.Lerp(a.position, b.position, lerpStep);
			// Rotation blends toward identity, not toward b's rotation; the held rotation is
			// applied afterwards in OnFinishSwordLerp.
			toMove.localRotation = Quaternion.Lerp(a.localRotation, Quaternion.identity, lerpStep);

			// One step a frame. The last step can push lerpStep past 1; Lerp clamps it, so the end
			// pose is exact.
			yield return null;
		}
		if (onFinish!=null)onFinish();
	}

	IEnumerator LerpFromAtoB(Transform toMove, Transform a, Transform b, float duration, System.Action onFinish){

		float lerpStep = 0.0f;
		float lerpTime = 0.0f;
		
		while(lerpStep < 1.0f){
			lerpTime += Time.deltaTime;
			lerpStep = lerpTime / duration;
			
			toMove.position = Vector3.Lerp(a.position, b.position, lerpStep);

			if (lookAtValraro)
			toMove.LookAt(valraroObject);
			else
			if (lookAtBulls)
			toMove.rotation = Quaternion.Lerp(a.rotation, b.rotation, lerpStep);

			yield return null;
		}
		if (onFinish!=null)onFinish();
	}

	IEnumerator WaitForAnimationAndPlay(Animation animObject, string animName,float animDurationMultiplier ,System.Action onFinish){
		animObject.Play (animName);
		// Only the scaled clip length is waited out, so a multiplier below 1 fires the callback
		// mid-clip and one above 1 fires it after the clip ends.
		yield return new WaitForSeconds(animObject[animName].length*animDurationMultiplier);
		if (onFinish!=null)onFinish();
	}

}
