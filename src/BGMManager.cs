/*
 * Cycles the sibling AudioSource through audioClips on each IncrementBGM, wrapping to the first
 * clip after the last, and mirrors the current clip's name into an optional label; Start only sets
 * the label.
 */
using UnityEngine;

public class BGMManager : MonoBehaviour 
{
	public AudioClip[] audioClips;
	public UnityEngine.UI.Text bgmTextDisplay;
	
	private AudioSource source;
	private int bgmIndex;
	
	void Start () 
	{
		this.source = this.GetComponent<AudioSource>();
		
		if (bgmTextDisplay != null)
		{
			bgmTextDisplay.text = "Current BGM: " + audioClips[bgmIndex].name;
		}
	}
	
	public void IncrementBGM()
	{
		this.bgmIndex++;
		
		if (bgmIndex >= audioClips.Length)
		{
			bgmIndex = 0;
		}

		if (bgmTextDisplay != null)
		{
			bgmTextDisplay.text = "Current BGM: " + audioClips[bgmIndex].name;
		}
		
		this.source.clip = audioClips[bgmIndex];
		this.source.Play();
	}
}
