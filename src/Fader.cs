/*
 * Shows its object, sets the Image fully transparent, then tweens alpha up to opaque over
 * fadeDuration seconds; SetAlpha changes only alpha and keeps the colour.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades its Image from clear to opaque.
/// </summary>
[RequireComponent(typeof(Image))]
public class Fader : MonoBehaviour {

	public float fadeDuration = 1f;

	public void StartFader(){
		gameObject.SetActive(true);
		SetAlpha(0f);
		LeanTween.value(gameObject, 0f, 1f, fadeDuration).setOnUpdate(SetAlpha);
	}

	private void SetAlpha(float alpha){
		Image image = GetComponent<Image>();
		Color color = image.color;
		color.a = alpha;
		image.color = color;
	}
}
