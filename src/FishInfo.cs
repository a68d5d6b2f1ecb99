/*
 * Serializable fish definition: text fields, size class, speed, value, icon, prize flag and a
 * Unity prefab.
 */
using UnityEngine;

[System.Serializable]
public struct FishInfo
{
    public string id;
    public string name;
    public string desc;
    public FishSizeType size;
    public float speed;
    public int value;
    public string icon;
    public bool isPrizeFish;
    public GameObject prefab;
}
