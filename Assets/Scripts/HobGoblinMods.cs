/*
 * Constant stat values: Health 3, Strength 2, Accuracy and Speed 1, Magic 0.
 */
using UnityEngine;

public class HobGoblinMods
{
    public const int Strength = 2;
    public const int Accuracy = 1;
    public const int Health = 3;
    public const int Speed = 1;
    public const int Magic = 0;
}
