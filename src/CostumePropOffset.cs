/*
 * Moves its object to a fixed position in its parent's local space on request.
 */
using UnityEngine;

public class CostumePropOffset : MonoBehaviour 
{
	public Vector3 offset;

	public void OffsetObject()
	{
		this.transform.localPosition = offset;
	}
	
}
