// Stand-in for the CN Controls asset's controller base: not the asset, written from what this
// game's scripts call.
using UnityEngine;

public abstract class CNAbstractController : MonoBehaviour
{
    public abstract float GetAxis(string axisName);
}
