/*
 * Drives one achievement row in the list. Init fills the texts, sets the progress bar fill from
 * currentCount over maxCount, and picks which icon shows for locked, achieved but unclaimed, or
 * claimed. ClaimPrize marks the achievement claimed and stores every claimed flag through the
 * loader. It then animates the parent list's coin display from the current total to that total
 * plus COINS_REWARD, and only after that adds the coins and saves the player data.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementController : MonoBehaviour {
	public const int COINS_REWARD = 400;
	private Achievement achievement;
	private string category;
	public Text titleText;
	public Text descriptionText;
	public Image progressSlider;
	public Image lockedIcon;
	public Image unclaimedIcon;
	public Image unlockedIcon;
	
	public void Init(Achievement achievement){
		this.achievement = achievement;
		this.category = achievement.category;
		this.titleText.text = achievement.title;
		this.descriptionText.text = achievement.description;
		float progress = ((float)achievement.currentCount / (float)achievement.maxCount) * 1f;
		this.progressSlider.fillAmount = progress;
		if(progress >= 1){
			if(achievement.isClaimed){
				lockedIcon.gameObject.SetActive (false);
				unlockedIcon.gameObject.SetActive(true);
				// The unclaimed icon is optional on a row and every branch null-checks it; the
				// locked and unlocked icons are used without a check.
				if(unclaimedIcon != null)
					unclaimedIcon.gameObject.SetActive(false);
			}else{
				lockedIcon.gameObject.SetActive (false);
				unlockedIcon.gameObject.SetActive(false);
				if(unclaimedIcon != null)
					unclaimedIcon.gameObject.SetActive(true);
			}
		}
	 	else{
			lockedIcon.gameObject.SetActive (true);
			unlockedIcon.gameObject.SetActive(false);
			if(unclaimedIcon != null)
				unclaimedIcon.gameObject.SetActive(false);
		}
	}

	public void ClaimPrize(){
		achievement.isClaimed = true;
		AchievementLoader.GetInstance().SaveClaimedAchievements();
		AnimatedNumberDisplay coinsDisplay = GetComponentInParent<AchievementList>().coinsDisplay;
		coinsDisplay.startingValue = PlayerData.GetInstance().playerCoins;
		coinsDisplay.actualValue = PlayerData.GetInstance().playerCoins + COINS_REWARD;
		coinsDisplay.EntranceAnimation();
		PlayerData.GetInstance().playerCoins += COINS_REWARD;
		PlayerData.GetInstance().SaveData();
		unlockedIcon.gameObject.SetActive(true);
		if(unclaimedIcon != null)
			unclaimedIcon.gameObject.SetActive(false);
	}

}
