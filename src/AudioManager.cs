/*
 * Plays the game's sounds: gameplay code calls the public methods, and each one picks a clip and
 * plays it as a one-shot on one of four assigned AudioSources, so overlapping effects do not cut
 * each other off. Background music runs on bgmAudioSource. FadeOutBGM fades that music out and
 * then chains into the non-looping boss intro. Once the intro clip's length has passed, the
 * looping boss main theme takes over. Bull and boss hit sounds remember the last index picked, so
 * the same clip does not play twice in a row.
 */
using System.Collections;
using UnityEngine;


public class AudioManager : MonoBehaviour 
{
	[Header("Environment SFX")]
	public AudioClip[] bullHit;
	public AudioClip[] minoKingHit;
	
	public AudioClip[] bullDeath;
	public AudioClip[] bullDeathGoat;

	public AudioSource bgmAudioSource;
	public AudioSource roseFillAudioSource;
	public AudioSource altSFXAudioSource;
	public AudioSource minokingAudioSource;
	
	public AudioClip bossBGM_Intro;
	public AudioClip bossBGM_Main;
	public AudioClip mainBGM;
	public AudioClip winBGM;
	public AudioClip failBGM;
	public AudioClip audienceLoseSFX;
	public AudioClip[] audienceCheerSFX;
	public AudioClip bullImpact;

	public AudioClip ole1SFX;
	public AudioClip ole2SFX;
	public AudioClip ole3SFX;
	
	public AudioClip[] rosePickUpSFX;

	public AudioClip onRoseLand;
	public AudioClip onRoseFill;
	public AudioClip onPetalFill;

	public AudioClip minoKingHurtSFX;
	public AudioClip minoKingDeathSFX;
	public AudioClip minoKingAttackSFX;
	public AudioClip minoKingIntroSFX;
	public AudioClip smokePoofIn;
	public AudioClip smokePoofOut;
	public AudioClip fallingWhistle;
	public AudioClip valraroBlinkSFX;

	public AudioClip minoKingJump;
	public AudioClip minoKingLand;

	/// <summary>
	/// These are the last indices picked by PlayBullDeath; PlayMinoKingHurt also reads and writes
	/// lastBullHitIndexUsed, so the two methods share one repeat check.
	/// </summary>
	private int lastBullIndexUsed;
	private int lastBullHitIndexUsed;

	public float bgmFadeTime;
	
	public void PlayMinoKingJump()
	{
		altSFXAudioSource.PlayOneShot(minoKingJump);
	}
	
	public void PlayMinoKingLanding()
	{
		altSFXAudioSource.PlayOneShot(minoKingLand);
	}

	public void PlayValraroBlink()
	{
		altSFXAudioSource.PlayOneShot(valraroBlinkSFX);
	}

	public void PlayFallingWhistle()
	{
		altSFXAudioSource.PlayOneShot(fallingWhistle);
	}
	
	public void PlayAudienceCheer()
	{
		// The int overload of Random.Range excludes its upper bound, so any element can be picked;
		// an empty array throws on the index.
		altSFXAudioSource.PlayOneShot(this.audienceCheerSFX[Random.Range(0,audienceCheerSFX.Length)]);
	}
	
	public void PlayAudienceLose()
	{
		altSFXAudioSource.PlayOneShot(this.audienceLoseSFX);
	}
	
	public void PlayBullDeath()
	{
		// The float roll lies between 0 and 100: below 35, about a 35% chance, plays a hit clip,
		// and otherwise a death clip plays.
		float audioRand = Random.Range(0f,100f);
		if (audioRand < 35f)
		{
			int randIndex = UnityEngine.Random.Range(0,bullHit.Length);
			// This avoids an immediate repeat by stepping to the next index and wrapping: with 3
			// clips and a last index of 2, a roll of 2 becomes 3 and then 0. A one-clip array
			// always gives 0.
			if (randIndex == this.lastBullHitIndexUsed)
			{
				randIndex++;
				if (randIndex >= bullHit.Length)
				{
					randIndex = 0;
				}
			}
			this.lastBullHitIndexUsed = randIndex;
			altSFXAudioSource.PlayOneShot(this.bullHit[randIndex]);
		}
		else
		{
			int randIndex = UnityEngine.Random.Range(0,bullDeath.Length);
			if (randIndex == this.lastBullIndexUsed)
			{
				randIndex++;
				if (randIndex >= bullDeath.Length)
				{
					randIndex = 0;
				}
			}
			this.lastBullIndexUsed = randIndex;
			altSFXAudioSource.PlayOneShot(this.bullDeath[randIndex]);
		}
	}
	
	public void PlayWinBGM()
	{
		StopBGM();
		// The win music is a one-shot on altSFXAudioSource, so it does not loop, and
		// bgmAudioSource's stop and volume do not affect it.
		altSFXAudioSource.PlayOneShot(this.winBGM);
	}

	public void PlayFailSFX()
	{
		// All three clips start on the same frame and play layered.
		altSFXAudioSource.PlayOneShot(bullImpact);
		altSFXAudioSource.PlayOneShot(failBGM);
		PlayAudienceLose();
	}
	
	public void StopBGM()
	{
		bgmAudioSource.Stop();
	}
	
	public void FadeOutBGM()
	{
		StartCoroutine(FadeOutBGM_Coroutine(0.5f,PlayBossBGM_Intro));
	}
	
	/// <summary>
	/// Lowers bgmAudioSource from 0.6 to silence over bgmFadeTime seconds; frames where
	/// GamePauseManager reports a pause add no time, so the fade holds. Mathf.Lerp clamps, so
	/// overshooting on the last frame still ends at 0. Afterwards it waits delayBeforeChange
	/// seconds and invokes onFinish.
	/// </summary>
	private IEnumerator FadeOutBGM_Coroutine( float delayBeforeChange, System.Action onFinish )
	{
		float lerpStep = 0;
		float lerpTime = 0;
		
		while(lerpStep < 1)
		{
			if (!GamePauseManager._instance.isPaused)
			{
				lerpTime += Time.deltaTime;
				lerpStep = lerpTime / bgmFadeTime;
				bgmAudioSource.volume = Mathf.Lerp(0.6f,0,lerpStep);
			}
			yield return null;
		}
		
		yield return new WaitForSeconds(delayBeforeChange);
		
		if (onFinish != null)
		{
			onFinish();
		}
	}
	
	public void PlayBossBGM_Intro()
	{
		StartCoroutine(PlayAndWaitBGM(bossBGM_Intro, PlayBossBGM_Main));
	}
	
	/// <summary>
	/// Plays clip once at 0.6 volume and calls onFinish after clip.length seconds, which is how the
	/// intro hands off to the main loop.
	/// </summary>
	private IEnumerator PlayAndWaitBGM( AudioClip clip, System.Action onFinish )
	{
		bgmAudioSource.clip = clip;
		bgmAudioSource.loop = false;
		bgmAudioSource.volume = 0.6f;
		bgmAudioSource.Play();
		yield return new WaitForSeconds(clip.length);
		
		if (onFinish != null)
		{
			onFinish();
		}
	}
	
	public void PlayBossBGM_Main()
	{
		// Sets the volume back to 0.6 explicitly, so it does not depend on what the fade or the
		// intro left behind.
		bgmAudioSource.Stop();
		bgmAudioSource.clip = bossBGM_Main;
		bgmAudioSource.loop = true;
		bgmAudioSource.volume = 0.6f;
		bgmAudioSource.Play();
	}
	
	public void PlayOleSFX( int oleLevel )
	{
		AudioClip clipToPlay = null;
		// Levels other than 1, 2 or 3 leave clipToPlay null. The clip plays through
		// bgmAudioSource, so its loudness follows that source's volume, including any fade.
		switch (oleLevel)
		{
			case 1:
				clipToPlay = ole1SFX;
				break;
			case 2:
				clipToPlay = ole2SFX;
				break;
			case 3:
				clipToPlay = ole3SFX;
				break;
		}
		bgmAudioSource.PlayOneShot(clipToPlay);
	}
	
	public void PlayRosePickUpSFX()
	{
		altSFXAudioSource.PlayOneShot(rosePickUpSFX[Random.Range(0,rosePickUpSFX.Length)],0.5f);
	}
	
	public void PlayOnRoseLandSFX()
	{
		roseFillAudioSource.PlayOneShot(onRoseLand,0.5f);
	}
	
	public void PlayOnRoseFillSFX()
	{
		roseFillAudioSource.PlayOneShot(onRoseFill,0.5f);
	}
	
	public void PlayOnPetalFillSFX()
	{
		roseFillAudioSource.PlayOneShot(onPetalFill,0.5f);
	}
	
	public void PlayMinoKingHurt()
	{
		// Uses the same no-repeat pick as PlayBullDeath, but it compares against
		// lastBullHitIndexUsed, which may hold an index taken from bullHit, so the check spans
		// both arrays.
		int randIndex = UnityEngine.Random.Range(0,minoKingHit.Length);
		if (randIndex == this.lastBullHitIndexUsed)
		{
			randIndex++;
			if (randIndex >= minoKingHit.Length)
			{
				randIndex = 0;
			}
		}
		this.lastBullHitIndexUsed = randIndex;
		minokingAudioSource.PlayOneShot(minoKingHit[randIndex]);

	}
	
	public void PlayMinoKingDeath()
	{
		minokingAudioSource.PlayOneShot(minoKingDeathSFX);
	}
	
	public void PlayMinoKingIntro()
	{
		minokingAudioSource.PlayOneShot(minoKingIntroSFX);
	}
	
	public void PlayMinoKingAttack()
	{
		minokingAudioSource.PlayOneShot(minoKingAttackSFX);
	} 

	public void PlaySmokePoofIn()
	{
		altSFXAudioSource.PlayOneShot(smokePoofIn);
	}

	public void PlaySmokePoofOut()
	{
		bgmAudioSource.PlayOneShot(smokePoofOut);
	}

	public void PlayCustomClip( AudioClip customClip )
	{
		altSFXAudioSource.PlayOneShot(customClip,0.5f);
	}

	void Start()
	{
		// Only logs; the manager keeps running with the missing reference.
		if (bgmAudioSource == null)
		{
			Debug.LogError("bgmAudioSource should not be null!");
		}
		
		if (mainBGM == null)
		{
			Debug.LogError("mainBGM should not be null!");
		}
		
		if (winBGM == null)
		{
			Debug.LogError("winBGM should not be null!");
		}

		if (failBGM == null)
		{
			Debug.LogError("failBGM should not be null!");
		}
		
		if (rosePickUpSFX == null)
		{
			Debug.LogError("rosePickUpSFX should not be null!");
		}
			
	}
	
}
