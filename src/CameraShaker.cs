/*
 * Jitters the object around a stored origin while shaking is enabled. Every 0.05 seconds it moves
 * to a random offset within each axis's current intensity. Update counts the timer down, and
 * HandleShaking moves the object and resets the timer. Other code raises or lowers the intensity
 * in steps. Shaking pauses while the CameraManager on the same object reports a transition.
 */
using UnityEngine;

public class CameraShaker : MonoBehaviour {
	private const float INITIAL_SHAKE_TIMER_VALUE = 0.05f;
	public bool shakeOnAwake = true;

	public float initialXIntensity = 0.01f;
	public float initialYIntensity = 0.01f;
	public float initialZIntensity = 0.01f;

	public float intensityChangeAmount = 0.01f;

	private Vector3 _originalPosition;
	private bool _canShake = false;

	private float _shakeTimer; 
	private float _currentXIntensity;
	private float _currentYIntensity;
	private float _currentZIntensity;

	// CALL THESE FUNCTIONS FOR SHAKING
	public void IncreaseIntensity() {
		_currentXIntensity += intensityChangeAmount;
		_currentYIntensity += intensityChangeAmount;
		_currentZIntensity += intensityChangeAmount;
	}

	public void DecreaseIntensity() {
		_currentXIntensity -= intensityChangeAmount;
		_currentYIntensity -= intensityChangeAmount;
		_currentZIntensity -= intensityChangeAmount;

		// Decreasing stops at the initial values, while IncreaseIntensity has no upper limit.
		if(_currentXIntensity < initialXIntensity) { _currentXIntensity = initialXIntensity; }
		if(_currentYIntensity < initialYIntensity) { _currentYIntensity = initialYIntensity; }
		if(_currentZIntensity < initialZIntensity) { _currentZIntensity = initialZIntensity; }
	}

	public void StartShaking() {
		_canShake = true; 
	}

	public void StopShaking() {
		_canShake = false;
	}

	/// <summary>
	/// Call this after the object is moved on purpose, so later offsets are measured from the new
	/// spot instead of pulling it back.
	/// </summary>
	public void ReinitializePosition() {
		_originalPosition = transform.position;
		ResetShakeTimer();
	}

	void Start () {
		if(shakeOnAwake) { _canShake = true; }
		_originalPosition = transform.position;
		_currentXIntensity = initialXIntensity;
		_currentYIntensity = initialYIntensity;
		_currentZIntensity = initialZIntensity;
		ResetShakeTimer();
	}

	void Update () {
		// Requires a CameraManager on the same object.
		if(GetComponent<CameraManager>().isTransitioning) { return; }

		if(_canShake) {
			_shakeTimer -= Time.deltaTime * 1.0f;

			if(_shakeTimer <= 0) {
				HandleShaking();
			}
		}
	}
	
	void HandleShaking () {
		// Each offset is drawn from minus to plus half the intensity, so with intensity 0.01 the x
		// position stays within 0.005 of the origin.
		float x = _originalPosition.x + Random.Range(-_currentXIntensity / 2f, _currentXIntensity / 2f);
		float y = _originalPosition.y + Random.Range(-_currentYIntensity / 2f, _currentYIntensity / 2f);
		float z = _originalPosition.z + Random.Range(-_currentZIntensity / 2f, _currentZIntensity / 2f);
		transform.position = new Vector3(x, y, z);
		ResetShakeTimer();
	}
	 
	void ResetShakeTimer () {
		_shakeTimer = INITIAL_SHAKE_TIMER_VALUE;
	}
}
