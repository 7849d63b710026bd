/*
 * Drops a UI element from startPosition to its authored position, then swings it about z with a
 * decaying angle, raising completion partway through so a sequence can move on. With
 * swingAfterDrop set, a new swing starts after each one dies out.
 */
using UnityEngine;
using System.Collections;

public class UIDropAndSwing : UIAnimator {
	public Vector3 startPosition;
	public float startAngle;
	public float dropDuration = .5f;
	public float angularDragMultiplier = .5f;
	public float startNextAnimationPercentage = .5f;

	[Header("Idle Swing")]
	public bool swingAfterDrop;
	public float delayAfterSwing;

	private bool firstAnimationDone;
	private Vector3 targetPosition;
	private float angularMultiplier;
	private float angularTime;

	// Use this for initialization
	void Start () {
		// The authored position becomes the drop target, and the object waits at startPosition
		// until EntranceAnimation runs.
		targetPosition = transform.localPosition;
		transform.localPosition = startPosition;

		Vector3 temp = transform.eulerAngles;
		temp.z = startAngle;
		transform.eulerAngles = temp;
	}

	public override void EntranceAnimation(){
		LeanTween.moveLocal(gameObject, targetPosition, dropDuration).setEase(LeanTweenType.easeInQuad).setOnComplete(StartSwing);
	}

	void StartSwing(){
		Debug.Log("Starting Swing!");
		angularTime = Time.time;
		angularMultiplier = 1;
		StartCoroutine(SwingEnumerator());
	}

	IEnumerator SwingEnumerator(){
		bool hasCalled = false;
		while(angularMultiplier > .01f){
			float newAngle = 0;
			if(firstAnimationDone){
				newAngle = Mathf.Sin((Time.time - angularTime) * 10) * angularMultiplier * startAngle;
			}else{
				// The first swing uses cosine so it starts at startAngle, matching the tilt before
				// the drop; later swings use sine and start from 0.
				newAngle = Mathf.Cos((Time.time - angularTime) * 10) * angularMultiplier * startAngle;
			}
			Vector3 rotation = transform.eulerAngles;
			rotation.z = newAngle;
			transform.eulerAngles = rotation;

			// Decays by a factor of angularDragMultiplier per second whatever the frame rate, so
			// 0.5 halves it after 1 s, and the loop stops below 0.01 after about 6.6 s.
			angularMultiplier *= Mathf.Pow(angularDragMultiplier, Time.deltaTime);

			if(!firstAnimationDone && !hasCalled && angularMultiplier < startNextAnimationPercentage){
				OnCompleteAnimation();
				hasCalled = true;
			}
			yield return null;
		}
		if(swingAfterDrop){
			firstAnimationDone = true;
			LeanTween.delayedCall(gameObject, delayAfterSwing, StartSwing);
		}
	}
}
