/*
 * Static helpers for random picks built on UnityEngine.Random.
 */
using System;
using UnityEngine;

using Random = UnityEngine.Random;

public class Utils : MonoBehaviour
{
    public static T GetRandomEnum<T>()
    {
        Array types = Enum.GetValues(typeof(T));

        // The int Random.Range excludes its maximum, so any index from 0 to Length-1 can be drawn.
        return (T)types.GetValue(Random.Range(0, types.Length));
    }

    public static bool RollBool (float rollChance)
    {
        // The float range includes 1, so a rollChance of 1 always succeeds.
        return Random.Range (0.0f, 1.0f) <= rollChance;
    }
}
