/*
 * Four swipe directions plus NONE; TouchListener raises only the first four.
 */
using UnityEngine;

public enum Direction
{
    UP,
    RIGHT,
    DOWN,
    LEFT,
    NONE
}
