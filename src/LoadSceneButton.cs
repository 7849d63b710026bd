/*
 * A click runs the base button handling, then loads the scene named toLoad.
 */
using UnityEngine;

public class LoadSceneButton : GameButton {
    public string toLoad;

    protected override void OnClick() {
        base.OnClick();
        Application.LoadLevel(toLoad);
    }
}
