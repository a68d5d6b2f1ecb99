/*
 * Asset pairing the iOS main branch setting with its puppet list.
 */
using UnityEngine;
public class EvroTixIosPackage : ScriptableObject
{
    public BranchSetting MainBranchSetting;
    public PuppetInfo[] PuppetInfoList;
}
