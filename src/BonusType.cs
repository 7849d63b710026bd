/// <summary>
/// Lists four bonus kinds, numbered from zero in declaration order.
/// </summary>
public enum BonusType
{
    roseBoost,
    scoreMultiplier,
    shieldDuration,
    slowMotionBulls
}
