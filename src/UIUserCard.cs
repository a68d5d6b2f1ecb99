/*
 * Player info card: SetUserInfo fills the name, id, VIP tag and, when their widgets are assigned,
 * the avatar and level; ShowCard and HideCard switch the panel.
 */
using UnityEngine;

public class UIUserCard : MonoBehaviour
{
    public GameObject holder;

    public UISprite icon;

    public UILabel nameLabel;
    public UILabel idLabel;
    public UILabel lvLabel;
    public UISprite vipTag;

    public GameObject backCollider;

    void Start ()
    {
	
	}

    public void SetUserInfo( UserData user )
    {
        nameLabel.text = user.userNickname;
        
        // VIP level 3 gives the sprite "VIP3".
        vipTag.spriteName = "VIP" + user.vipLevel.ToString();

        if (icon != null)
        {
            // Avatar ids start at 0, so id 0 gives "head-01" and id 2 gives "head-03".
            icon.spriteName = "head-0" + (user.userAvatorId + 1).ToString();
        }

        idLabel.text = user.puid;

        if (lvLabel != null)
        {
            lvLabel.text = user.level.ToString();
        }
    }

    public void ShowCard()
    {
        holder.SetActive(true);
        // ShowCard also switches on backCollider; HideCard does not switch it off.
        backCollider.SetActive(true);
    }

    public void HideCard()
    {
        holder.SetActive(false);
    }
}
