/*
 * Serializable pair linking a FiliationIdentifier to a Unity GameObject, set in the inspector.
 */
using UnityEngine;
[System.Serializable]
public struct FiliationWithGameObject
{
    public FiliationIdentifier identifier;
    public GameObject go;
}
