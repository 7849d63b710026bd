/// <summary>
/// Holds three bull difficulty levels, followed by a trailing NONE value.
/// </summary>
public enum BullType
{
    EASY,
    MEDIUM,
    HARD,

    NONE
}
