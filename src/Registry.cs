/*
 * Global static state read and written by other classes: score, high-score flag, multiplier, cheat
 * flag, random seed and game mode.
 */
using UnityEngine;

public class Registry : MonoBehaviour {
	public enum GameMode {SINGEPLAYER, MULTIPLAYER}
	public static bool newHighScore;
	public static int currentScore;
	public static float multiplier = 1.0f;
	public static bool isCheatMode;
	public static int randomSeed;
	public static GameMode gameMode;

}
