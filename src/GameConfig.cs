/*
 * Compile-time tuning values: a 560 by 960 design resolution, player movement speeds for two
 * movement styles, a global bull speed factor and a fallback score step.
 */
using UnityEngine;

public class GameConfig : MonoBehaviour 
{
	public const float DESIGN_WIDTH = 560f;
	public const float DESIGN_HEIGHT = 960f;

	public const bool USE_SNAKE_MOVEMENT = false;
	public const float OVERALL_BULL_SPEED_MULTIPLIER = 2f;

	public const float PLAYER_MOVEMENT_SPEED = 0.1f;
	public const float PLAYER_MOVEMENT_SPEED_SNAKE = 0.15f;

	public const int FALLBACK_SCORE_INCREASE = 200;
}
