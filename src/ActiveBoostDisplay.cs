/*
 * Shows the icon of the active powerup at scene start, or hides the whole object when no powerup
 * is available.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActiveBoostDisplay : MonoBehaviour
{
    public Sprite bullIcon;
    public Sprite roseIcon;
    public Sprite doublerIcon;
    public Sprite shieldIcon;

    private Image image;

    void Start ()
    {
	   if(PlayerData.GetInstance().isAnyPowerupAvailable()) {
            image = this.GetComponent<Image>();
            if(PlayerData.GetInstance().isPowerupActive_Bulls) {
                image.sprite = bullIcon;
            } 
            
            if(PlayerData.GetInstance().isPowerupActive_Rose) {
                image.sprite = roseIcon;
            }

            if(PlayerData.GetInstance().isPowerupActive_Double) {
                image.sprite = doublerIcon;
            }

            // The checks are independent, so with several flags set the last match wins: shield
            // over doubler over rose over bulls.
            if(PlayerData.GetInstance().isPowerupActive_Shield) {
                image.sprite = shieldIcon;
            }
        } else {
            this.gameObject.SetActive(false);
        }   
	}
}
