/*
 * Drives the offline sailing window, backed by a PostOfficeClientForOfflineSaling. UpdateLevels
 * fills the level slots, marks the one the client has selected, loads the rule text and sets
 * Inited. ShowOfflineSaling opens the window only after that has happened, and closing it clears
 * Inited again. User actions go straight to the client. While the window is open, Update keeps the
 * auto checkbox in step with the client's auto flag.
 */
using System;
using UnityEngine;

public class UIOfflineSalingControl : MonoBehaviour
{
    public GameObject holder;
    public UIButton buttonBegin;
    public UIToggle saveAutoOfflineCheckBox;
    public GameObject infoHolder;
    public UILabel infoLabel;
 
    public UIOfflineSalingItem[] items;
    private OfflineSalingLevelDesc nowSelectLevel;
    public PostOfficeClientForOfflineSaling offlineSalingClient;

    private bool Inited;

    void Start()
    {

    }

    void Update()
    {
        if (holder.activeSelf)
        {
            if (saveAutoOfflineCheckBox.value != offlineSalingClient.isAutoSaling)
            {
                // Writes the client's value back into the toggle whenever the two differ, so the
                // box follows the client.
                saveAutoOfflineCheckBox.Set(offlineSalingClient.isAutoSaling, true);
            }
        }
    }

    public void UpdateLevels(OfflineSalingLevelDesc[] list)
    {
        // Slots beyond the length of list are hidden, and any extra list entries beyond the slot
        // count are ignored. The highlight shows only on the slot whose id equals the client's
        // selected level id.
        for (int i = 0; i < items.Length; i++)
        {
            if (i < list.Length)
            {
                items[i].gameObject.SetActive(true);
                items[i].UpdateOfflineSalingItem(list[i]);
                items[i].selectEff.SetActive(list[i].id == offlineSalingClient.nowSelectLevelId);
            }
            else
            {
                items[i].gameObject.SetActive(false);
            }
        }
        
        // The rule text marks line breaks with "@n"; they are turned into real newlines here.
        infoLabel.text = offlineSalingClient.ruleData.Replace("@n", "\n");
        Inited = true;
    }

    public void SelectLevel(OfflineSalingLevelDesc info)
    {
        // Starts the loading indicator before asking the client to switch level. The client's
        // reply presumably refreshes the list through UpdateLevels.
        GameCenter.WINDOW.LoadingStart();
        offlineSalingClient.onUserChangeLevel(info.id);
    }
    
    public void onUserChangeAuto()
    {
        offlineSalingClient.onUserChangeAuto();
    }

    public void onUserSubmit()
    {
        offlineSalingClient.onUserSubmit();
        CloseOfflineSaling();
    }

    public void ShowOfflineSaling()
    {
        if (Inited)
        {
            holder.SetActive(true);

        }
    }

    public void CloseOfflineSaling()
    {
        holder.SetActive(false);
        // Clearing Inited means UpdateLevels must run again before the next ShowOfflineSaling will
        // open the window.
        Inited = false;
    }

    public void ShowOfflineSalingInfo()
    {
        infoHolder.SetActive(true);
    }

    public void CloseOfflineSalingInfo()
    {
        infoHolder.SetActive(false);
    }
}

public class UIOfflineSalingItem : MonoBehaviour
{
    public UISprite icon;
    public UILabel label;
    public UISprite riskSp;
    public UILabel riskLabel;
    public GameObject selectEff;
    public OfflineSalingLevelDesc nowInfo;

	void Start ()
	{
		
	}

    public void UpdateOfflineSalingItem(OfflineSalingLevelDesc info)
    {
        nowInfo = info;
        if(icon!=null)
            icon.spriteName = "Fleet_0" + info.id.ToString();
        label.text = info.desc;
        // Risk appears to be zero-based while the tab sprites start at 1; for example, risk 0
        // gives "Tab_01".
        riskSp.spriteName = "Tab_0" + (info.risk+1).ToString();
        riskLabel.text = info.riskText;
    }
}
