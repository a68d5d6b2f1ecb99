/*
 * Chat input window with a room or world channel. Start applies the system settings. The channel
 * toggle and its arrow are disabled when world speaking is off. SwitchChannelChange sets the
 * channel type and its character limit. onUserChat checks the VIP level for that channel before
 * sending. A rejected room message shows a short too-fast tip instead of closing the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindowChat : MonoBehaviour
{
    public UIInput chatInputLabel;
    public UIButton buttenSend;
    public UIToggle channelTog;
    public UILabel worldSpeakerCostLabel;
    public UISprite RoomVipSp;
    public UISprite WorldVipSp;
    public GameObject selectChannelArrow;

    public GameObject tooFastTip;

    /// <summary>
    /// Set only in SwitchChannelChange; until then it keeps the enum's default value.
    /// </summary>
    ChatChannelType type;

	// Use this for initialization
	void Start () {
        buttenSend.isEnabled = false;
        worldSpeakerCostLabel.text = GameCenter.NowSystemSetting.worldSpeakerCost.ToString();
        RoomVipSp.spriteName = "VIP" + GameCenter.NowSystemSetting.roomSpeakerVIP.ToString();
        WorldVipSp.spriteName = "VIP" + GameCenter.NowSystemSetting.worldSpeakerVIP.ToString();
        channelTog.enabled = GameCenter.NowSystemSetting.isWorldSpeakOn;
        selectChannelArrow.SetActive(GameCenter.NowSystemSetting.isWorldSpeakOn);
	}
	
	public void CorrectInput()
    {
        buttenSend.isEnabled = chatInputLabel.value.Length > 0;
    }

    public void SwitchChannelChange()
    {
        if (tooFastTip != null)
        {
            tooFastTip.SetActive(false);
        }
        if (channelTog.value)
        {
            type = ChatChannelType.Room;
            // Room messages are limited to 20 characters, so a longer draft from the world channel
            // is cut, e.g. 23 characters keep the first 20. Switching to world raises the limit to
            // 25 and truncates nothing.
            chatInputLabel.characterLimit = 20;
            if (chatInputLabel.value.Length > 20)
            {
                chatInputLabel.value = chatInputLabel.value.Substring(0, 20);
            }
        }
        else
        {
            type = ChatChannelType.World;
            chatInputLabel.characterLimit = 25;
        }
    }

    public void onUserChat()
    {
        GameWindowControl wc = (GameWindowControl)GameCenter.WINDOW;
        switch (type)
        {
            case ChatChannelType.Room:

                if (GameCenter.NowUser.vipLevel < GameCenter.NowSystemSetting.roomSpeakerVIP)
                {
                    GameCenter.ALERT.CreatWarningBox("当前VIP等级不足，无法发送！", null, "确认信息", "确定");
                    return;
                }
                // A false result leaves the draft and the window open and shows the tip instead.
                if (GameCenter.onUserChat(chatInputLabel.value))
                {
                    if (tooFastTip != null)
                    {
                        tooFastTip.SetActive(false);
                    }
                    chatInputLabel.value = string.Empty;
                    wc.closeWindowChat();
                }
                else
                {
                    if (tooFastTip != null)
                    {
                        // The tip only restarts when hidden, so further rejections during its
                        // three seconds do not extend it.
                        if (!tooFastTip.activeSelf)
                        {
                            tooFastTip.SetActive(true);
                            // Scale is reset to full before ScaleFrom so the tween grows it from a
                            // tenth back to full size.
                            tooFastTip.transform.localScale = Vector3.one;
                            iTween.ScaleFrom(tooFastTip, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
                            StopCoroutine(hideToofastTip());
                            StartCoroutine(hideToofastTip());
                        }
                    }
                }
                break;
            case ChatChannelType.World:
                if (GameCenter.NowUser.vipLevel < GameCenter.NowSystemSetting.worldSpeakerVIP)
                {
                    GameCenter.ALERT.CreatWarningBox("当前VIP等级不足，无法发送！", null, "确认信息", "确定");
                    return;
                }
                GameCenter.onUserUseWorldSpeaker(chatInputLabel.value);
                chatInputLabel.value = string.Empty;
                wc.closeWindowChat();
                break;
        }

    }
    IEnumerator hideToofastTip()
    {
        tooFastTip.SetActive(true);
        yield return new WaitForSeconds(3);
        tooFastTip.SetActive(false);
    }
}
