/*
 * Runs the timed power-up. ActivatePowerup restarts the countdown, which shows the flame after
 * 0.15 s and counts down while the game isn't paused. The countdown tints the flame toward
 * maxColor and starts flashing in the last quarter. When time runs out, DeactivatePowerup notifies
 * subscribers, hides the effects and tells the player controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PowerupManager : MonoBehaviour {

	public Color minColor;
	public Color maxColor;
	public Color startColor;
	public Color currentCol;
	public GameObject powerupFlame;
	public Renderer powerupFlameRenderer;
	public GameObject powerupActivationParticle;
	public Slider powerupTimeRemaining;
	public float powerupActiveTime;
	public static PowerupManager _instance;
	public System.Action onDeactivatePowerup;

	Coroutine countdownRoutine;
	Coroutine flashRoutine;
	
	void Awake(){
		_instance = this;
	}

	public void ActivatePowerup()
	{
		// Stopping the running countdown first means reactivating refills the timer to full
		// instead of running two countdowns.
		if (countdownRoutine != null) {
			StopCoroutine(countdownRoutine);
		}
		countdownRoutine = StartCoroutine( CountdownPowerup() );
		// A flash left over from the previous run is stopped and the tint returns to startColor.
		if (flashRoutine != null) {
			StopCoroutine(flashRoutine);
		}

		powerupFlameRenderer.material.SetColor( "_TintColor" , startColor );

		//reset flash
		hasPassedHalf = false;
		hasPassedFourth = false;
	}

	public void DeactivatePowerup()
	{
		if (onDeactivatePowerup != null) {
			onDeactivatePowerup ();
		}
		
		powerupActivationParticle.SetActive (false);
		powerupFlame.SetActive (false);
		GameManager._instance.playerController.OnEndPowerup();
	}

	IEnumerator CountdownPowerup()
	{
		yield return new WaitForSeconds(0.15f);

		powerupFlame.SetActive( true );

		powerupActivationParticle.SetActive (true);

		float actualPowerupActiveTime = powerupActiveTime;
		if (PlayerData.GetInstance ().isPowerupActive_Shield) {
			// The shield stretches the duration by half; 10 s becomes 15 s.
			actualPowerupActiveTime = powerupActiveTime * 1.5f;
			Debug.Log ( "[PowerupManager] Shield Bonus detected! Powerup time should be " + actualPowerupActiveTime + " Long" );
		}

		float time = actualPowerupActiveTime;		
		while(time > 0){
			// While paused, the time isn't reduced, but the loop still yields each frame.
			if(!GamePauseManager._instance.isPaused) {
				time -= Time.deltaTime;
			
				//update sword remaining
				powerupTimeRemaining.value = time / actualPowerupActiveTime;
			}
			
			yield return null;
			if (powerupTimeRemaining.value > 0.25f) {
				// The lerp factor uses the base duration. With 10 s base and 4 s left, (1 − 0.4) ×
				// 2 = 1.2, which Color.Lerp clamps to 1, so the flame is fully maxColor from
				// halfway on.
				currentCol = Color.Lerp (startColor, maxColor, ((1 - time / powerupActiveTime) * 2)); 
				
				powerupFlameRenderer.material.SetColor ("_TintColor", currentCol);
			}
			// The flag starts the flash only once per activation; ActivatePowerup resets it.
			if (powerupTimeRemaining.value <= 0.25f && !hasPassedFourth) {
				hasPassedFourth = true;
				FlashPowerup(0.05f);
			}

		}
		
		DeactivatePowerup();
	}

	void FlashPowerup(float flashDuration)
	{
		this.flashDuration = flashDuration;
		if (flashRoutine != null) {
			StopCoroutine( flashRoutine );
		}
		flashRoutine = StartCoroutine( Coroutine_FlashPowerup() );
	}

	float flashDuration;

	/// <summary>
	/// Swings the tint between minColor and maxColor, reversing every flashDuration seconds, until
	/// the flame is hidden on deactivation.
	/// </summary>
	IEnumerator Coroutine_FlashPowerup(){
		powerupFlameRenderer.material.SetColor( "_TintColor" , minColor );
		bool lerpUp = true;
		float lerpStep = 0;
		float lerpTimer = 0;
		while (powerupFlame.activeSelf) {
			yield return null;
			lerpTimer += Time.deltaTime;
			lerpStep = lerpTimer / flashDuration;

			if(lerpUp){
				powerupFlameRenderer.material.SetColor( "_TintColor" , Color.Lerp ( minColor , maxColor , lerpStep ) );
			}else if(!lerpUp){
				powerupFlameRenderer.material.SetColor( "_TintColor" , Color.Lerp ( maxColor , minColor , lerpStep ) );
			}
			

			if (lerpStep >= 1f) {
				lerpUp = !lerpUp;
				lerpTimer = 0;
				lerpStep = 0;
			}
		}
	}

	bool hasPassedHalf;
	bool hasPassedFourth;
}
