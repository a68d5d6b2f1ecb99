/*
 * Shows one exchange shop item with its name, voucher cost and a remotely loaded image, and keeps
 * the item in nowItem.
 */
using UnityEngine;

public class UIExchangeItem : MonoBehaviour
{
    public UILabel titleLabel;
    public UITexture image;
    public UILabel costLabel;//兑换消耗的券数量

    public ItemExchangeShopItem nowItem;

    void Start()
    {

    }

    public void UpdateExchangeShopItem(ItemExchangeShopItem item)
    {
        nowItem = item;
        titleLabel.text = item.item_name;
        costLabel.text = item.item_cost.ToString() + "奖券";
        AsyncImageDownload.Instance.SetAsyncImage(item.icon_url, image);
    }
}
