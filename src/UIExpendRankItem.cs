/*
 * Fills one spending ranking row from a UserExpendRankInfo: name, game id, spending amount, a rank
 * badge or number, and the prize shown either as item icons or as text.
 */
using UnityEngine;

public class UIExpendRankItem : MonoBehaviour
{
    public UISprite rankSp;
    public UILabel rankLabel;
    public GameObject noRank;
    public UILabel nameLabel;
    public UILabel idLabel;
    public UILabel valueLabel;
    public UIItem[] rewardItems;
    public UIGrid rewardGrid;
    public UILabel rewardDesc;

    public int nowIndex;

    public bool isSelf;

    public UserExpendRankInfo nowInfo;

    void Start()
    {

    }

    /// <summary>
    /// Takes the list callback's arguments, but only realIndex and info are used.
    /// </summary>
    public void UpdateItem(GameObject go, int index, int realIndex, UserExpendRankInfo info)
    {
        nowIndex = realIndex;

        UpdateItem(info);
    }

    public void UpdateItem(UserExpendRankInfo info)
    {
        nowInfo = info;
        nameLabel.text = info.userName;
        idLabel.text = info.gameid;
        valueLabel.text = info.expend.ToString();

        int tempInt = -1;
        // If seq does not parse, TryParse sets tempInt to 0. A seq that is not numeric, or not
        // positive, is therefore shown as raw text.
        int.TryParse(info.seq, out tempInt);

        if (tempInt > 0)
        {
            rankLabel.gameObject.SetActive(false);
            // Ranks 1 to 3 use a sprite named PVPranking plus seq, such as "PVPranking2". Higher
            // ranks show the number as text.
            if (tempInt <= 3)
            {
                rankSp.gameObject.SetActive(true);
                rankSp.spriteName = "PVPranking" + info.seq;
            }
            else
            {
                rankSp.gameObject.SetActive(false);
                rankLabel.gameObject.SetActive(true);
                rankLabel.text = info.seq;
            }
        }
        else
        {
            rankSp.gameObject.SetActive(false);
            rankLabel.gameObject.SetActive(true);
            rankLabel.text = info.seq;
        }

        // prizeType 1 fills the reward slots with items from getPrize and hides the unused slots.
        // prizeType 2 shows prize as text. Any other value leaves the grid and the text as they
        // were.
        if (info.prizeType == 1)
        {
            rewardGrid.gameObject.SetActive(true);
            rewardDesc.gameObject.SetActive(false);
            IdWithCount[] rewards = info.getPrize();
            for (int i = 0; i < rewardItems.Length; i++)
            {
                if (i < rewards.Length)
                {
                    rewardItems[i].gameObject.SetActive(true);
                    rewardItems[i].UpdateItem(rewards[i], false);
                }
                else
                {
                    rewardItems[i].gameObject.SetActive(false);
                }
            }
        }
        else if (info.prizeType == 2)
        {
            rewardGrid.gameObject.SetActive(false);
            rewardDesc.gameObject.SetActive(true);
            rewardDesc.text = info.prize;
        }
    }
}
