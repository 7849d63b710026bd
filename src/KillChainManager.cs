/*
 * Tracks a kill streak that lasts killTimerReset seconds after the latest kill. Update counts the
 * timer down, shows the streak and fills the holder image with the fraction of time left, then
 * resets the streak when the timer runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillChainManager : MonoBehaviour {
	public float killTimerReset;
	public int killStreak;

	public int minimumCrowdStreak;
	public int crowdStreakIncrement;

	int nextCrowdStreak;

	float killTimer;
	float lerpTimer;

	public GameObject killDisplayUIObject;
	public Image killDisplayHolder;
	public Text killDisplay;
	
	public static KillChainManager _instance;

	void Awake(){
		_instance = this;
	}

	// Update is called once per frame
	void Update () {
		if (killStreak > 0) {
			if (killTimer > 0f) {
				killTimer -= Time.deltaTime;

				lerpTimer = killTimer / killTimerReset;
				UpdateUIElements ( lerpTimer ); 
				
			} else {
				ShutDown ();
			}
		}
	}

	void ShutDown(){
		killTimer = 0f;
		killStreak = 0;
		nextCrowdStreak = minimumCrowdStreak;
	}
	public void AddToKillChainManager(){
		killTimer = killTimerReset;
		killStreak += 1;
		killDisplay.GetComponent<TextPopper> ().PopText ();
		killDisplayHolder.GetComponent<TextPopper> ().PopText ();
		// The crowd threshold moves up by crowdStreakIncrement each time the streak passes it;
		// ShutDown puts it back to minimumCrowdStreak.
		if (killStreak > nextCrowdStreak) {
			nextCrowdStreak += crowdStreakIncrement;
		}
	}

	void UpdateUIElements( float lerpFillTimer ){
		killDisplay.text = "X" + killStreak;
		killDisplayHolder.fillAmount = lerpFillTimer;
	}
}
