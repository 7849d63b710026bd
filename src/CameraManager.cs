/*
 * Moves the camera between anchor transforms with a coroutine lasting lerpLength seconds, and
 * refuses new moves while isTransitioning is set. Each move first stops object shake and this
 * component's other coroutines. At the end it rebases both shakers on the destination, so shake
 * does not pull the camera back. In MinoJumpFollow mode the camera keeps looking at minoKingBody
 * every frame.
 */
using UnityEngine;
using System.Collections;

public class CameraManager : MonoBehaviour 
{
	public Transform overworldMode;
	public Transform underworldMode;
	public Transform minoMode;
	public Transform minoJumpMode;

	public Transform minoKingBody;
	
	public float lerpLength;
	
	public bool isTransitioning;

	public CameraMode cameraMode;
	
	public enum CameraMode
	{
		Overworld,
		Underworld,
		MinoZoom,
		MinoJumpFollow
	}

	public void LerpToZoomintoMino()
	{
		if (isTransitioning)
		{
			return;
		}
		
		
		this.GetComponent<ObjectShaker>().StopAllShake();
		this.StopAllCoroutines();
		
		this.isTransitioning = true;
		
		// Always starts from the overworld anchor, whatever the current mode.
		StartCoroutine(LerpFromAtoB(this.overworldMode, this.minoMode, CameraMode.MinoZoom));
	}

	public void LerpToOverworldMode()
	{
		if (cameraMode == CameraMode.Overworld)
		{
			return;
		}

		if (isTransitioning)
		{
			return;
		}

		this.GetComponent<ObjectShaker>().StopAllShake();
		this.StopAllCoroutines();

		this.isTransitioning = true;

		StartCoroutine(LerpFromAtoB(this.minoJumpMode, this.overworldMode, CameraMode.Overworld));
	}

	public void LerpToUnderworldMode()
	{
		// Only records the mode; the camera does not move.
		this.cameraMode = CameraMode.Underworld;
	}

	public void LerpToMinoJumpMode()
	{
		// From Overworld this move is refused, so it needs a prior zoom into the mino.
		if (cameraMode == CameraMode.Overworld)
		{
			return;
		}

		if (isTransitioning)
		{
			return;
		}

		this.GetComponent<ObjectShaker>().StopAllShake();
		this.StopAllCoroutines();

		this.isTransitioning = true;

		StartCoroutine(LerpFromAtoB(this.minoMode, this.minoJumpMode, CameraMode.MinoJumpFollow));
	}
	
	private IEnumerator LerpFromAtoB( Transform a, Transform b, CameraMode modeTo )
	{
		// The mode is set at the start, so Update's LookAt already runs during a MinoJumpFollow
		// move.
		this.cameraMode = modeTo;
		this.isTransitioning = true;
		
		float lerpStep = 0;
		float lerpTime = 0;
		
		while(lerpStep < 1)
		{
			lerpTime += Time.deltaTime;
			lerpStep = lerpTime / lerpLength;
			
			
			this.transform.position = Vector3.Lerp(a.position,b.position,lerpStep);
			
			if (modeTo == CameraMode.MinoJumpFollow)
			{
				this.transform.LookAt(minoKingBody.position);
			}
			else
			{
				this.transform.rotation = Quaternion.Lerp(a.rotation,b.rotation,lerpStep);
			}

			yield return null;
		}
		
		this.GetComponent<ObjectShaker>().ForceSetOriginalPosition(b.position);
		this.GetComponent<CameraShaker>().ReinitializePosition();
		this.isTransitioning = false;
	}
	
	void Update()
	{
		if (cameraMode == CameraMode.MinoJumpFollow)
		{
			this.transform.LookAt(minoKingBody.position);
		}
	}
}
