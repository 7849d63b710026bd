/*
 * Colors the parts of a rose one at a time as petals arrive, playing the attached clip and popping
 * each part's text. After the last part is colored it notifies RoseCountManager and restarts from
 * the first part.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoseFiller : MonoBehaviour
{
    Image image;
    public Image[] roseParts;
    public int count;

    AudioSource source;

    public Image bgImage;

    void Start()
    {
        image = GetComponent<Image>();
        source = GetComponent<AudioSource>();
    }

    public void FillRose(Color col)
    {
        source.PlayOneShot(source.clip);
        roseParts[count].GetComponent<TextPopper>().PopText();
        roseParts[count].color = col;
        count++;

        if (count >= roseParts.Length)
        {
            RoseCountManager._instance.OnRoseFilled();
            count = 0;
        }
    }

    public void MatchBGToFront()
    {
        bgImage.color = image.color;
        count = 0;
    }
}
