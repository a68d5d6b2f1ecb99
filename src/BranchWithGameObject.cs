/*
 * Serializable pair linking a BranchIdentifier to a Unity GameObject, for inspector-set mappings.
 */
using UnityEngine;
[System.Serializable]
public struct BranchWithGameObject
{
    public BranchIdentifier identifier;
    public GameObject go;
}
