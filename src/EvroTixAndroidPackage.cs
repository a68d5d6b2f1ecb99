/*
 * Asset pairing the Android main branch setting with its fork list.
 */
using UnityEngine;

public class EvroTixAndroidPackage : ScriptableObject
{
    public BranchSetting MainBranchSetting;
    public ForkInfo[] ForkInfoList;
}
