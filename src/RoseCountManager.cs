/*
 * Tracks progress through a row of rose heads. Each pickup sends a bit to the current head. Each
 * filled head pops text, plays petals and a sound, and advances the stage. After the last stage it
 * wraps to 0 and moves on to the next milestone colour. InitializeAudioManager must run before the
 * first fill.
 */
using UnityEngine;

public class RoseCountManager : MonoBehaviour 
{
	public static RoseCountManager _instance;
	public int toNextStage;
	private int milestoneColorIndex = 0;
	public Color[] milestoneColors;
	public Color currentMilestoneColor;
	public int maxStages;
	public int currentStage;

	public RoseFiller[] roseHeads;
	public TextPopper mainPoppper;
	public PetalParticleManager petalParticle;

	private AudioManager audioManager;
	public ParticleSystem onRosePickupEffect;

	public RoseFiller GetNextAvailableRoseFiller() {
		RoseFiller rosefillerValue = null;

		// With maxStages 3, stages 0 to 2 give heads 0 to 2, and any stage at or past 3 gives head
		// 0. roseHeads needs at least maxStages entries.
		if(currentStage < maxStages) {
			rosefillerValue = roseHeads[currentStage];
		} else if(currentStage + 1 < maxStages) {
			rosefillerValue = roseHeads[currentStage + 1];
		} else if(currentStage + 1 >= maxStages) {
			rosefillerValue = roseHeads[0];
		}

		return rosefillerValue;
	}

	public void InitializeAudioManager(AudioManager _audioManager) {
		audioManager = _audioManager;
	}

	void Awake () {
		_instance = this;
		// milestoneColors needs at least one entry, or this index fails.
		currentMilestoneColor = milestoneColors[milestoneColorIndex];
	}

	public void OnRoseFilled() {
		mainPoppper.PopText();
		petalParticle.PlayParticle(currentMilestoneColor);
		audioManager.PlayOnRoseFillSFX();
		currentStage++;
		// After the last head the next milestone colour begins, and each head's background takes
		// the colour of the head's own Image.
		if(currentStage >= maxStages) {
			currentStage = 0;
			// With three colours the index goes 0, 1, 2, 0 and so on.
			milestoneColorIndex = (milestoneColorIndex + 1) % milestoneColors.Length;
			currentMilestoneColor = milestoneColors[milestoneColorIndex];
			for(int i = 0; i < roseHeads.Length; i++) {
				roseHeads[i].MatchBGToFront();
			}
		}
		// Bits already in flight are redirected to the next head in the current milestone colour.
		RoseBitsManager._instance.RepurposeActiveBitsToTarget(GetNextAvailableRoseFiller(), currentMilestoneColor);
	}

	public void OnPickupRose () {
		RoseBitsManager._instance.CreateAndTargetRoseBit (GetNextAvailableRoseFiller (), currentMilestoneColor);
	}
}
