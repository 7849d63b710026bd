/*
 * Maps each BonusType to its icon sprite, display title and description, and picks a random
 * selection of bonus types.
 */
using UnityEngine;

public static class BonusTypeExtensions
{
  public static Sprite GetSprite(this BonusType type, bool largeSprite = true)
  {
    // Icons are loaded from Resources using the folder, a lowercase name and a size suffix. For
    // example, scoreMultiplier with largeSprite true gives
    // Images/BonusIcons/scoremultiplier_large. A value with no case here keeps only the folder
    // before the suffix.
    string path = "Images/BonusIcons/";
    switch (type)
    {
      case BonusType.roseBoost:
        path += "roseboost";
        break;
      case BonusType.scoreMultiplier:
        path += "scoremultiplier";
        break;
      case BonusType.shieldDuration:
        path += "shieldduration";
        break;
      case BonusType.slowMotionBulls:
        path += "slowmotionbulls";
        break;
    }
    return Resources.Load<Sprite>(path + (largeSprite ? "_large" : "_small"));
  }

  public static string GetTitle(this BonusType type)
  {
    switch (type)
    {
      case BonusType.roseBoost:
        return "Rose Boost";
      case BonusType.scoreMultiplier:
        return "Score Boost";
      case BonusType.shieldDuration:
        return "Shield Boost";
      case BonusType.slowMotionBulls:
        return "Slower Bulls Boost";
      default:
        return string.Empty;
    }
  }

  public static string GetDescription(this BonusType type)
  {
    switch (type)
    {
      case BonusType.roseBoost:
        return "Reaching the Underworld is easier on your next game!";
      case BonusType.scoreMultiplier:
        return "Gain double the score for double the coins on your next game!";
      case BonusType.shieldDuration:
        return "Stay invincible longer on your next game!";
      case BonusType.slowMotionBulls:
        return "All bulls are slower on your next game!";
      default:
        return string.Empty;
    }
  }

  public static BonusType[] GetRandomBonusTypes(int amount)
  {
    // Enum.GetValues returns a fresh array, so reordering it with Shuffle touches nothing shared.
    BonusType[] allTypes = (BonusType[])System.Enum.GetValues(typeof(BonusType));
    allTypes.Shuffle<BonusType>();
    // amount is clamped to the range 0 to the number of values. For example, -2 gives an empty
    // array, and a count above the number of values returns all of them in the order Shuffle left
    // them.
    BonusType[] result = new BonusType[Mathf.Clamp(amount, 0, allTypes.Length)];
    for (int i = 0; i < result.Length; i++)
    {
      result[i] = allTypes[i];
    }
    return result;
  }
}
