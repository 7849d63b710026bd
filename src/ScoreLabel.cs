/*
 * Writes an integer score into the Text on the same object, or hides the whole object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ScoreLabel : MonoBehaviour {

	public void SetScore(int score){
		GetComponent<Text>().text = score.ToString();
	}

	public void Disable(){
		gameObject.SetActive(false);
	}
}
