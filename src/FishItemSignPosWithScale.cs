/*
 * Serializable marker placement: a Vector3 position with a float scale.
 */
using UnityEngine;

[System.Serializable]
public struct FishItemSignPosWithScale
{
    public Vector3 signPos;
    public float signScale;
}
