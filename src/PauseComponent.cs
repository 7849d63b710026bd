/*
 * Freezes and restores one GameObject when GamePauseManager broadcasts pause or resume. It caches
 * whichever particle system, rigidbody, tile slider and Animation are present. On pause it halts
 * LeanTween tweens, particle playback, physics, sliding and animation, and it undoes each on
 * resume.
 */
using UnityEngine;

public class PauseComponent : MonoBehaviour {

	private TileSlider tileSlider;
	private ParticleSystem particleSystem;
	private Rigidbody rigidBody;
	private new Animation animation;

	private Vector3 savedVelocity;
	private Vector3 savedAngularVelocity;

	void Start() {
		if (GetComponent<ParticleSystem> () != null) {
			particleSystem = GetComponent<ParticleSystem> ();
		}
		if (GetComponent<Rigidbody> () != null) {
			rigidBody = GetComponent<Rigidbody> ();
		}
		if (GetComponent<TileSlider> () != null) {
			tileSlider = GetComponent<TileSlider> ();
		}
		if (GetComponent<Animation> () != null) {
			animation = GetComponent<Animation> ();
		}
		// Subscribes in Start, so GamePauseManager must have awakened first; OnDestroy unsubscribes.
		GamePauseManager._instance.onPause += OnPause;
		GamePauseManager._instance.onResume += OnResume;
	}

	void OnDestroy() {
		GamePauseManager._instance.onPause -= OnPause;
		GamePauseManager._instance.onResume -= OnResume;
	}

	void OnPause(){
		LeanTween.pause (this.gameObject);
		if (particleSystem != null) {
			// A playback speed of 0 freezes the particles in place without clearing them; resuming
			// sets the speed back to 1.
			particleSystem.playbackSpeed = 0f;
		}
		if (rigidBody != null) {
			// Velocities are saved before the body becomes kinematic and written back after that
			// is cleared, so motion continues as it was before the pause.
			savedVelocity = rigidBody.velocity;
			savedAngularVelocity = rigidBody.angularVelocity;
			rigidBody.isKinematic = true;
		}
		if (tileSlider != null) {
			tileSlider.PauseMoving ();
		}
		if (animation != null) {
			animation.enabled = false;
		}
	}

	void OnResume() {
		LeanTween.resume (this.gameObject);
		if (particleSystem != null) {
			particleSystem.playbackSpeed = 1f;
		}
		if (rigidBody != null) {
			rigidBody.isKinematic = false;
			rigidBody.velocity = savedVelocity;
			rigidBody.angularVelocity = savedAngularVelocity;
		}
		if (tileSlider != null) {
			tileSlider.ResumeMoving ();
		}
		if (animation != null) {
			animation.enabled = true;
		}
	}
}
