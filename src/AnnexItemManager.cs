using UnityEngine;

/// <summary>
/// Wrap list of the attachments of one mail, laid out left to right, so real indices run from 0 to
/// the attachment count less one.
/// </summary>
public class AnnexItemManager : UIWrapContent
{
	public IdWithCount[] infos;

	protected override void Start ()
	{
		onInitializeItem = InitItem;
		SortBasedOnScrollMovement();
		WrapContent();

		if (mScroll != null)
		{
			mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
		}

		mFirstTime = false;
	}

	public void SetAnnexItem(IdWithCount[] _infos)
	{
		infos = _infos;
		maxIndex = _infos.Length - 1;
	}

	protected override void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem != null)
		{
			int realIndex = (mScroll.movement == UIScrollView.Movement.Vertical) ?
				Mathf.RoundToInt(item.localPosition.y / itemSize) : Mathf.RoundToInt(item.localPosition.x / itemSize);

			onInitializeItem(item.gameObject, index, realIndex);
		}
	}

	public void InitItem(GameObject go, int index, int realIndex)
	{
		UIAnnexItem annex = go.GetComponentInChildren<UIAnnexItem>();
		annex.UpdateItem(go, index, realIndex, infos[Mathf.Abs(realIndex)]);
	}

	public void RefreshAllChildren()
	{
		for (int i = 0, imax = mChildren.Count; i < imax; ++i)
		{
			UpdateItem(mChildren[i], i);
		}
	}
}
