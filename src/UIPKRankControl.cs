/*
 * Shows the end-of-match PK ranking. openPKRank reveals the panel with a scale-up animation only
 * if it is hidden. UpdatePKRankItem sends each prize entry to the row matching its rank. Each row
 * shows the player's fish, name, score, energy icon, remaining hp percentage and prizes, and
 * highlights the local ship's row.
 */
using UnityEngine;

public class UIPKRankControl : MonoBehaviour
{
    public UIPKRankItem[] items;
    public GameObject holder;


    public PKPrizeInfo[] nowInfos;

    void Start()
    {

    }

    void Update()
    {

    }

    public void openPKRank()
    {
        if (!holder.activeSelf)
        {
            holder.SetActive(true);
            // Scales up from a tenth of full size over 0.3 seconds with an overshooting ease.
            iTween.ScaleFrom(holder, iTween.Hash(
                "scale", Vector3.one / 10,
                "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
        }
    }

    public void closePKRank()
    {
        holder.SetActive(false);
    }

    public void UpdatePKRankItem(PKPrizeInfo[] infos)
    {
        nowInfos = infos;
        for (int i = 0; i < infos.Length; i++)
        {
            // Rows are chosen by rank rather than list order: seq 1 fills items[0]. Every seq must
            // lie between 1 and items.Length.
            items[infos[i].seq - 1].UpdatePKRankItem(infos[i]);
        }
    }
}

public class UIPKRankItem : MonoBehaviour
{
    public UISprite selfFish;
    public UILabel userNameLabel;
    public UISprite grooveSp;
    public UIItem[] rewardItems;
    public UILabel scoreLabel;
    public UISprite rankBgr;
    public UILabel hpLabel;
    public UIGrid grid;
    public PKPrizeInfo nowInfo;
    public int index;

    void Start()
    {

    }

    public void UpdatePKRankItem(PKPrizeInfo info)
    {
        nowInfo = info;
        selfFish.spriteName = GameCenter.PKPositionWithFishIdList[info.shipNum];
        userNameLabel.text = info.userName;
        // Plays the result sound when this row belongs to the current user and the row's index
        // field is 1.
        if (info.userId == GameCenter.NowUser.userId && index == 1)
        {
            SoundManager.getInstance().PlayPKGameResult(true);
        }
        scoreLabel.text = info.pkScore.ToString();
        grooveSp.gameObject.SetActive(true);
        grooveSp.spriteName = GameCenter.GD.pkEnergyIconList[info.groove];
        // HP is shown as a whole percentage of the ship's maximum; for example, hp 350 of a max of
        // 500 gives "70%".
        hpLabel.text = ((float)info.hp / (float)GameCenter.ShipUserList[info.shipNum].pkHpMax * 100f).ToString("f0") + "%";
        rankBgr.spriteName = GameCenter.ShipNowUserIndex == info.shipNum ? "rankingbg_01" : "rankingbg_02";
        // Reward slots beyond the prize count are hidden.
        for (int i = 0; i < rewardItems.Length; i++)
        {
            if (i < info.prizes.Length)
            {
                rewardItems[i].gameObject.SetActive(true);
                rewardItems[i].UpdateItem(info.prizes[i], false);
            }
            else
            {
                rewardItems[i].gameObject.SetActive(false);
            }
        }
        grid.enabled = true;



    }


}
