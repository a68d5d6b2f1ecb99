/*
 * Shows the equipped torpedo, or an empty state when the id is null or empty. OnUserEquipOff asks
 * the game center to unequip it.
 */
using UnityEngine;

public class UIEquipTorpedo : MonoBehaviour
{
    public UISprite icon;
    public UILabel nameLabel;
    public UILabel descLabel;
    public UILabel stateLabel;

    public UIButton buttonEquipOff;
    public IdWithDesc[] descs;

    ItemInfo nowInfo;

    void Start()
    {

    }

    public void UpdateEquipTorpedo(string id)
    {
        ItemInfo item = GameCenter.GD.GetItemInfo(id);
        nowInfo = item;

        if (!string.IsNullOrEmpty(id))
        {
            icon.gameObject.SetActive(true);
            icon.spriteName = item.icon;
            nameLabel.text = item.name;
            stateLabel.text = "已装备";
            stateLabel.color = Color.green;

            // The description comes from the descs table, matched by id. If no entry matches,
            // descLabel keeps whatever text it had before.
            for (int i = 0; i < descs.Length; i++)
            {
                if (descs[i].id == id)
                {
                    descLabel.text = descs[i].desc;
                }
            }

            buttonEquipOff.isEnabled = true;
        }
        else
        {
            icon.gameObject.SetActive(false);
            stateLabel.text = "未装备鱼雷";
            stateLabel.color = Color.white;
            nameLabel.text = string.Empty;
            descLabel.text = string.Empty;

            buttonEquipOff.isEnabled = false;
        }
    }

    public void OnUserEquipOff()
    {
        // Uses the item stored by the last UpdateEquipTorpedo call. The unequip button is only
        // enabled when that call had a non-empty id.
        GameCenter.onUserEquipTorepdo(nowInfo.id, false);
    }
}
