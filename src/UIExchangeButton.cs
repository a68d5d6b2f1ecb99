/*
 * Holds one exchange shop category tab: its toggle, its title label and its category data.
 */
using UnityEngine;

public class UIExchangeButton : MonoBehaviour
{
    public UIToggle toggle;
    public UILabel titleLabel;
    //配置用的奖品分类信息展示
      public ItemExchangeShopCategory nowCategory;

    void Start()
    {

    }

    void Update()
    {

    }
}
