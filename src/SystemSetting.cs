/*
 * Serializable settings block edited in the Unity inspector; worldSpeakerCost defaults to 100 and
 * world speech starts enabled.
 */
using System;
using UnityEngine;

[Serializable]
public class SystemSetting {
	[Tooltip("世界发言VIP等级(125)")]
	public int worldSpeakerVIP;
	[Tooltip("房间发言VIP等级(125)")]
	public int roomSpeakerVIP;
	[Tooltip("赠送鱼雷手续费[0:free,0.1:10%](125)")]
	public float giveTorpedoFee;
	[Tooltip("魅力值赠送VIP限制")]
	public int charmGiftVipLimit;
	[Tooltip("魅力值赠送数量上线")]
	public int charmLimit;

	[Tooltip("世界发言花费")]
	public int worldSpeakerCost = 100;
	[Tooltip("世界发言是否可用")]
	public bool isWorldSpeakOn = true;

	public SystemSetting(){}
}
