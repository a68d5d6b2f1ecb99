/*
 * Serializable pair linking a ForkIdentifier to a Unity GameObject, set in the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public struct ForkWithGameObject
{
    public ForkIdentifier identifier;
    public GameObject go;
}
