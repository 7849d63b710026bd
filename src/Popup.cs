/*
 * Shows or hides its own GameObject as a popup, optionally setting the inspector-assigned Text
 * first. ClearText empties that text without changing visibility.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour
{
    public Text text;

    public void OpenPopup()
    {
        gameObject.SetActive(true);
    }

    public void ClearText()
    {
        text.text = string.Empty;
        Debug.Log("Clear text");
    }

    public void OpenPopup_Text(string msg)
    {
        text.text = msg;
        gameObject.SetActive(true);
        Debug.Log("OpenPopup Text");
    }

    public void ClosePopup()
    {
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }
}
