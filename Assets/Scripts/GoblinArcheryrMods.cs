/*
 * Constant stat values for this type: Accuracy is 2, the rest 1.
 */
using UnityEngine;

public class GoblinArcheryrMods
{
    public const int Strength = 1;
    public const int Accuracy = 2;
    public const int Health = 1;
    public const int Speed = 1;
    public const int Magic = 1;
}
