/*
 * Extension method that tests whether a layer index's bit is set in a LayerMask.
 */
using UnityEngine;

public static class Util
{
    public static bool IsInLayerMask(this int layer, LayerMask layermask)
    {
        return layermask == (layermask | (1 << layer));
    }
}
