/*
 * Holds the string key for the high score as a compile-time constant.
 */
using UnityEngine;

public class Constants : MonoBehaviour 
{
	public const string HIGH_SCORE = "HIGH_SCORE";
}
