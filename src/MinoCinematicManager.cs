/*
 * Plays the Mino King intro as a chain of coroutines. The camera flies from the air view to the
 * throne, and the king plays stand, then jump. The camera then moves to the ground view while the
 * king rises to the air point. Finally camera and king settle on the ground while land plays,
 * ending with a particle burst and a camera shake. Clip lengths read in Start set each step's
 * duration, and pressing R reloads the scene.
 */
using UnityEngine;
using System.Collections;

public class MinoCinematicManager : MonoBehaviour {

	public Animation minoKingAnimations;
	public Transform minoKingObject;
	public Transform airCamera;
	public Transform throneCamera;
	public Transform groundCamera;

	public Transform kingThroneTransform;
	public Transform kingAirTransform;
	public Transform kingGroundTransform;
 
	public ParticleSystem impactParticle;

	public bool lookAtMinoKing = false;

	float standTime=0;
	float jumpTime=0;
	float landTime=0;
	float idleTime=0;
	
	void Start () {
		standTime = minoKingAnimations ["stand"].length;
		jumpTime = minoKingAnimations ["jump"].length;
		landTime = minoKingAnimations ["land"].length;
		idleTime = minoKingAnimations ["throneIdle"].length;

		CameraMove_AirToThrone ();
	}
	
	public void CameraMove_AirToThrone( ){
		StartCoroutine (LerpFromAtoB (Camera.main.transform, airCamera, throneCamera, idleTime*0.75f, OnFinish_AirToThrone));
	}
	
	void OnFinish_AirToThrone(  ){
		StartCoroutine (WaitForAnimationAndPlay (minoKingAnimations, "stand",1f,OnFinishStandAnim));
	}
	
	void OnFinishStandAnim(){
		// At 0.55 of the jump clip, the camera move begins while jump is still playing.
		StartCoroutine (WaitForAnimationAndPlay (minoKingAnimations, "jump",0.55f,OnFinishJumpAnim));
	}

	/// <summary>
	/// Does the same as OnFinishStandAnim, so it rejoins the chain at the jump step.
	/// </summary>
	void OnFinishTeleportAnim(){
		StartCoroutine (WaitForAnimationAndPlay (minoKingAnimations, "jump",0.55f,OnFinishJumpAnim));
	}

	void OnFinishJumpAnim(  ){
		CameraMove_ThroneToGround ();
	}
	
	void CameraMove_ThroneToGround(  ){
		// While this is set, a camera move faces the king every frame, while the king's own move
		// still blends rotation because LerpFromAtoB checks toMove.
		lookAtMinoKing = true;
		StartCoroutine (LerpFromAtoB (Camera.main.transform, throneCamera, groundCamera, jumpTime*0.75f, OnFinish_ThroneToGround));
		StartCoroutine (LerpFromAtoB (minoKingObject, kingThroneTransform, kingAirTransform, jumpTime*0.75f, null));
	}
	
	public void OnFinish_ThroneToGround(  ){
		CameraMove_GroundToGround ();
	}
	
	void CameraMove_GroundToGround(  ){
		lookAtMinoKing = false;
		// The previous move ended at groundCamera's position but facing the king, so this step
		// keeps the position and mainly blends the rotation back to groundCamera's.
		GameObject ref1 = new GameObject ();
		ref1.transform.position = Camera.main.transform.position;
		ref1.transform.rotation = Camera.main.transform.rotation;
		
		StartCoroutine (LerpFromAtoB (Camera.main.transform, ref1.transform, groundCamera, landTime*0.75f, null));
		StartCoroutine (LerpFromAtoB (minoKingObject, kingAirTransform, kingGroundTransform, landTime*0.75f, null));
		// The moves take 0.75 of the land clip and the callback waits 0.9, so the king settles
		// before the impact. For example, a 2 s clip gives moves of 1.5 s and the impact at 1.8 s.
		StartCoroutine (WaitForAnimationAndPlay (minoKingAnimations, "land",0.9f,OnFinish_GroundToGround));
	}
	
	public void OnFinish_GroundToGround(  ){
		Debug.Log ("Cinematic FInish");
		impactParticle.Play ();
		Camera.main.GetComponent<ObjectShaker> ().Trigger (0.5f);
	}
	
	IEnumerator LerpFromAtoB(Transform toMove, Transform a, Transform b, float duration, System.Action onFinish){
		
		float lerpStep = 0.0f;
		float lerpTime = 0.0f;
		
		while(lerpStep < 1.0f){
			lerpTime += Time.deltaTime;
			lerpStep = lerpTime / duration;
			
			toMove.position = Vector3.Lerp(a.position, b.position, lerpStep);

			if (lookAtMinoKing && toMove != minoKingObject)
				toMove.LookAt(minoKingObject.position);
			else
				toMove.rotation = Quaternion.Lerp(a.rotation, b.rotation, lerpStep);

			// One frame per step; Lerp clamps the overshoot on the last step.
			yield return null;
		}
		if (onFinish!=null)onFinish();
	}
	
	IEnumerator WaitForAnimationAndPlay(Animation animObject, string animName,float animDurationMultiplier ,System.Action onFinish){
		animObject.Play (animName);
		yield return new WaitForSeconds(animObject[animName].length*animDurationMultiplier);
		if (onFinish!=null)onFinish();
	}

	void Update(){
		if (Input.GetKeyDown (KeyCode.R)){
			Application.LoadLevel(Application.loadedLevelName);
		}
	}
}
