/*
 * Plays the attached animation at a given world position; PlayOle fetches the component itself, so
 * it works even if called before Start.
 */
using UnityEngine;

public class OleIndicator : MonoBehaviour
{
    Animation animation;

    private void Start()
    {
        animation = GetComponent<Animation>();
    }

    public void PlayOle(Vector3 location)
    {
        animation = GetComponent<Animation>();
        transform.position = location;
        animation.Play();
    }
}
