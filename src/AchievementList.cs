/*
 * Builds the achievement screen on Start from a copy of the loader's achievements, so reordering
 * it leaves the loader's list as it is. Every achieved but unclaimed entry is pulled to the front,
 * and one controller row is spawned per achievement under the holder. The holder is then resized,
 * the scroll is tweened from bottom to top, and the rows are handed to the fade scroller.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class AchievementList : MonoBehaviour {
	public AnimationCurve entranceScrollAnimation;
	public FadeScroller fadeScroller;
	public AnimatedNumberDisplay coinsDisplay;
	public GameObject achievementControllerPrefab;
	public List<AchievementController> achievementControllers;
	public RectTransform achievementControllerHolder;
	List<RectTransform> contents;
	public ScrollRect scrollRect;
	// Use this for initialization
	void Start () {
		GenerateAcheivementUI();
	}

	void GenerateAcheivementUI(){
		contents = new List<RectTransform>();
		if(achievementControllerHolder == null)
			return;
		var achievements = AchievementLoader.GetInstance().achievements;

		// At each position i that is not already achieved but unclaimed, the scan swaps in the
		// first later entry that is, which is why all of them end up first. Failing that, a later
		// claimed entry, or a later entry past half progress that beats the current pick, becomes
		// the pick. For example, from i: [0.2, claimed 1.0, 0.7] gives idx = i+1, because 0.7 does
		// not beat 1.0.
		for(int i = 0; i < achievements.Length - 1; i++){
			int idx = i;
			if(achievements[idx].isAchieved && !achievements[idx].isClaimed){
				continue;
			}

			for(int j = i + 1; j < achievements.Length; j++){
				if(achievements[j].isAchieved && !achievements[j].isClaimed){
					idx = j;
					break;
				}
				else if(achievements[j].isAchieved && achievements[j].isClaimed){
					idx = j;
				}

				if(achievements[j].progress > 0.5f){
					if(achievements[idx].progress > 0.5f){
						if(achievements[j].progress > achievements[idx].progress){
							idx = j;
						}
					}
					else{
						idx = j;
					}
				}
			}

			//sort
			if(idx != i){
				Achievement temp = achievements[i];
				achievements[i] = achievements[idx];
				achievements[idx] = temp;
			}
		}

		for(int i = 0; i < achievements.Length; i++)
			Debug.Log(string.Empty + achievements[i].title + " > " + achievements[i].isAchieved + " > " + achievements[i].isClaimed);

		for(int i = 0; i < achievements.Length; i++){
			var achievementPlate = Instantiate(achievementControllerPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			achievementPlate.transform.SetParent(achievementControllerHolder, false);
			// The index is counted after parenting, so each new row lands just before the holder's
			// existing last child. For example, [A] becomes [R, A], then [R, R2, A]: the rows keep
			// their order and A stays last.
			achievementPlate.transform.SetSiblingIndex(achievementControllerHolder.childCount - 2);
			achievementPlate.transform.localScale = Vector3.one;
			contents.Add(achievementPlate.GetComponent<RectTransform>());
			var achievementController = achievementPlate.GetComponent<AchievementController>();
			achievementController.Init(achievements[i]);
			achievementControllers.Add(achievementController);
		}
		// Each row takes the prefab's height, plus three rows of extra space.
		float height =  achievementControllerPrefab.GetComponent<RectTransform>().sizeDelta.y * (achievements.Length + 3);
		var newSizeDelta = new Vector2(achievementControllerHolder.sizeDelta.x, height);
		achievementControllerHolder.sizeDelta = newSizeDelta;
		// Verticalnormalizedposition 0 is the bottom, so the tween below scrolls from bottom to
		// top over two seconds after a quarter-second delay, eased by entranceScrollAnimation.
		scrollRect.verticalNormalizedPosition = 0;
		scrollRect.horizontalNormalizedPosition = 1;
		LeanTween.value(gameObject, 0, 1, 2).setEase(entranceScrollAnimation).setDelay(0.25f).setOnUpdate(UpdateScrollRectVerticalPosition);
		fadeScroller.UpdateContents(contents.ToArray());
	}

	void UpdateScrollRectVerticalPosition(float f){
		scrollRect.verticalNormalizedPosition = f;
	}
}
