using UnityEngine;

/// <summary>
/// Pops its object's scale up and back down to the scale it had before the first pop.
/// </summary>
public class TextPopper : MonoBehaviour {

	public float popScale = 1.3f;
	public float popDuration = 0.1f;

	private Vector3 _restingScale;
	private bool _hasRestingScale;
	private int _popId = -1;

	public void PopText(){
		if(!_hasRestingScale){
			_restingScale = transform.localScale;
			_hasRestingScale = true;
		}
		LeanTween.cancel(gameObject, _popId);
		transform.localScale = _restingScale;
		_popId = LeanTween.scale(gameObject, _restingScale * popScale, popDuration).setOnComplete(PopBack).id;
	}

	private void PopBack(){
		_popId = LeanTween.scale(gameObject, _restingScale, popDuration).id;
	}
}
