/*
 * Asset holding only the main branch setting for the PC build.
 */
using UnityEngine;

public class EvroTixPCPackage : ScriptableObject {
    public BranchSetting MainBranchSetting;
}
