using UnityEngine;

/// <summary>
/// Base of the menu buttons: listens to the Button on the same object.
/// </summary>
public class GameButton : MonoBehaviour {

    protected virtual void Start() {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClick);
    }

    protected virtual void OnClick() {
    }
}
