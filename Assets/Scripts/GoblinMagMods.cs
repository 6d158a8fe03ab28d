/*
 * Constant stat values for this type: Magic is 2, the rest 1.
 */
using UnityEngine;

public class GoblinMagMods
{
    public const int Strength = 1;
    public const int Accuracy = 1;
    public const int Health = 1;
    public const int Speed = 1;
    public const int Magic = 2;    
}
