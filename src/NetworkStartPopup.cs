/*
 * Shows a list of strings one after another in the popup's text, popping each one through
 * TextPopper, and then closes. PlayPopup shows the first string, adds ClosePopup to
 * onFinishDisplay and starts a coroutine that advances every timeDelay seconds. After the last
 * string, onFinishDisplay runs once and is cleared.
 */
using System.Collections;
using UnityEngine;

public class NetworkStartPopup : Popup
{

    public System.Action onFinishDisplay;

    public string[] strings;

    public float timeDelay;

    private int index;

    private void OnDisabled()
    {
        Debug.Log("Disabled!");
    }

    private void PopTextDisplay()
    {
        text.text = strings[index];

        text.GetComponent<TextPopper>().PopText();
    }

    private void NextIndex()
    {
        index += 1;

        if(index < strings.Length)
        {
            PopTextDisplay();
        }
        else
        {
            if(onFinishDisplay != null)
            {

                onFinishDisplay();
            }

            // Clearing the delegate keeps ClosePopup from piling up across repeated PlayPopup
            // calls.
            onFinishDisplay = null;
        }
    }

    public void PlayPopup()
    {
        index = 0;
        PopTextDisplay();

        gameObject.SetActive(true);

        onFinishDisplay += ClosePopup;

        StartCoroutine(playPopupCoroutine());
    }

    /// <summary>
    /// Waits timeDelay before each NextIndex, so every string stays up for timeDelay seconds.
    /// </summary>
    IEnumerator playPopupCoroutine()
    {
        yield return new WaitForSeconds(timeDelay);
        // With three strings and timeDelay 1, the strings show at 0, 1 and 2 seconds, and the
        // popup closes at 3.
        while (index < strings.Length)
        {
            NextIndex();

            yield return new WaitForSeconds(timeDelay);
        }
    }
}
