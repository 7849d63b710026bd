/*
 * Shows a floating "+score" label at the player's screen position and launches it upward through
 * its Rigidbody. It pops the label and fades its colour from startColor to endColor over fadeTime
 * seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScorePopper : MonoBehaviour {
	public Text scoreShow;
	public float fadeTime; 
	public Color startColor; 
	public Color endColor; // faded out

	public void ShowScoreBubble(int scoreValue) {
		Vector3 playerPosition = GameManager._instance.playerController.GetScreenPosition();
		scoreShow.GetComponent<RectTransform>().position = playerPosition;
		scoreShow.GetComponent<Rigidbody>().position = scoreShow.GetComponent<RectTransform>().position; 
		scoreShow.GetComponent<Rigidbody>().velocity = Vector3.up * 250;
		scoreShow.gameObject.SetActive(true);
		scoreShow.text = "+" + scoreValue.ToString();
		scoreShow.GetComponent<TextPopper>().PopText();
		// Stopping by name first makes a new score restart the fade instead of running two fades
		// on the same text.
		StopCoroutine("FadeScoreBubble");
		StartCoroutine("FadeScoreBubble");
	}

	IEnumerator FadeScoreBubble() {
		float lerpStep = 0; 
		float lerpTime = 0; 


		scoreShow.color = startColor;
		while(lerpStep < 1) {
			lerpTime += Time.deltaTime;
			// With fadeTime 0.5 at 60 frames a second, the fade lasts about 30 frames, and the
			// loop ends when lerpStep reaches 1, leaving endColor.
			lerpStep = lerpTime / fadeTime;
			scoreShow.color = Color.Lerp(startColor, endColor, lerpStep);
			yield return null;
		}	

		yield break;
	}
}
