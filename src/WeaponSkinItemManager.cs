/*
 * Feeds WeaponViewShopItem entries into an NGUI wrapping list of UIWeaponSkinItem cells.
 * SetRequestInfos stores the entries and sets the index range, and Start hooks InitItem in as the
 * item callback. Each recycled cell then gets the entry that matches its position.
 */
using UnityEngine;

public class WeaponSkinItemManager : UIWrapContent
{
    public WeaponViewShopItem[] infos;

    protected override void Start()
    {               
        onInitializeItem = InitItem;
        SortBasedOnScrollMovement();
        WrapContent();
        if (mScroll != null) mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
        mFirstTime = false;
    }

    void Update()
    {

    }

    public void SetRequestInfos(WeaponViewShopItem[] _infos)
    {
        infos = _infos;
        // Positions run from 0 down to -(count - 1), so InitItem takes the absolute value, e.g. 5
        // entries give minIndex -4, and a cell 3 item sizes below zero shows infos[3].
        minIndex = -(infos.Length - 1);
        // An empty entry list hides the whole list.
        gameObject.SetActive(infos.Length == 0 ? false : true);
    }

    protected override void UpdateItem(Transform item, int index)
    {
        if (onInitializeItem != null)
        {
            // The data index is the cell's position along the scroll axis divided by itemSize,
            // rounded to the nearest whole step.
            int realIndex = mScroll.movement == UIScrollView.Movement.Vertical ? Mathf.RoundToInt(item.localPosition.y / itemSize) : Mathf.RoundToInt(item.localPosition.x / itemSize);
            onInitializeItem(item.gameObject, index, realIndex);
        }
    }
     
    public void InitItem(GameObject go, int index, int realIndex)
    {
        UIWeaponSkinItem itemBar = go.GetComponentInChildren<UIWeaponSkinItem>();
        WeaponViewShopItem info = infos[Mathf.Abs(realIndex)];
        itemBar.UpdateItem(go, index, realIndex, info);
    }

    public void RefreshAllChildren(bool delInEnd = false)
    {
        // Redraws every child with its child order as index; the data index still comes from its
        // position.
        for (int i = 0, imax = mChildren.Count; i < imax; ++i)
        {
            Transform t = mChildren[i];
            UpdateItem(t, i);
        }
    }
}
