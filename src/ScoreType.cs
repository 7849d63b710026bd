/*
 * Kinds of scoring event: rose pickup, near miss, bull kill, or NONE.
 */
using UnityEngine;

public enum ScoreType {
    ROSE_PICKUP,
    NEAR_MISS,
    BULL_KILL,
    NONE
}
