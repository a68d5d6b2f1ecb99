using UnityEngine;

/// <summary>
/// One group of a fish formation, listed in FormationControlInfo.controlList. Nothing reads its
/// members yet.
/// </summary>
public class FishFormationGroupControl : MonoBehaviour
{
}
