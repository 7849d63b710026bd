using UnityEngine;

public class FrontScene : MonoBehaviour
{
    public GameObject pausePopup;
    // Update is called once per frame
    void Update()
    {
        // GetKey is true on every frame the key is held; this only shows the popup and never hides
        // it.
        if (Input.GetKey(KeyCode.Escape)) {
            pausePopup.SetActive(true);
        }
    }

    public void QuitGame() {
        Application.Quit();
    }
}
