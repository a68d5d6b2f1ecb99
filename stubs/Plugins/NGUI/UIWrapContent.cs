// Stand-in for the NGUI Unity asset: the layout of lists (grid, scroll view, wrapped list, spring).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	// An enabled grid lays its children out in the next frame and turns itself off; the game
	// sets enabled = true to ask for that.
	void Update()
	{
		Reposition();
		enabled = false;
	}

	// Children in order, one cell apart: along x (Horizontal) or down y (Vertical), a new line
	// after maxPerLine of them.
	public void Reposition()
	{
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; ++i)
		{
			int line = maxPerLine > 0 ? i / maxPerLine : 0;
			int slot = maxPerLine > 0 ? i % maxPerLine : i;
			Transform t = list[i];
			t.localPosition = arrangement == Arrangement.Horizontal ?
				new Vector3(cellWidth * slot, -cellHeight * line, t.localPosition.z) :
				new Vector3(cellWidth * line, -cellHeight * slot, t.localPosition.z);
		}
	}

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		return list;
	}
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	public Movement movement = Movement.Horizontal;
}

// Moves the panel it sits on toward target a little each frame; the clip region moves back as
// much, so the content scrolls under a fixed window.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = before + (target - before) * (1f - (float)System.Math.Exp(-strength * Time.deltaTime));
		if (Vector3.Distance(after, target) < 0.1f)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - (after.x - before.x), panel.clipOffset.y - (after.y - before.y));
	}
}

// A list that reuses its few children: the children stand itemSize apart along the scroll
// axis, and one that scrolls out of the panel on one side moves to the other and is filled
// again (UpdateItem), while its real index (position / itemSize) stays within minIndex..maxIndex
// (no bound when they are equal).
public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;
	public int minIndex;
	public int maxIndex;
	public OnInitializeItem onInitializeItem;
	protected Transform mTrans;
	protected UIPanel mPanel;
	protected UIScrollView mScroll;
	protected bool mHorizontal;
	protected bool mFirstTime = true;
	protected List<Transform> mChildren = new List<Transform>();

	protected virtual void Start()
	{
		SortBasedOnScrollMovement();
		WrapContent();
		if (mScroll != null) mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
		mFirstTime = false;
	}

	protected virtual void OnMove(UIPanel panel)
	{
		WrapContent();
	}

	// Takes the children in their order along the scroll axis and lays them out from 0.
	public void SortBasedOnScrollMovement()
	{
		if (!CacheScrollView()) return;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < mTrans.childCount; ++i) list.Add(mTrans.GetChild(i));
		mChildren = mHorizontal ? list.OrderBy(t => t.localPosition.x).ToList() : list.OrderByDescending(t => t.localPosition.y).ToList();
		for (int i = 0; i < mChildren.Count; ++i)
			mChildren[i].localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
	}

	protected bool CacheScrollView()
	{
		mTrans = transform;
		mPanel = GetComponentInParent<UIPanel>();
		mScroll = mPanel != null ? mPanel.GetComponent<UIScrollView>() : null;
		if (mScroll == null) return false;
		mHorizontal = mScroll.movement == UIScrollView.Movement.Horizontal;
		return mHorizontal || mScroll.movement == UIScrollView.Movement.Vertical;
	}

	// The first time every child is filled; after that only the ones that wrap.
	public virtual void WrapContent()
	{
		float extents = itemSize * mChildren.Count * 0.5f;
		if (mPanel == null || extents <= 0f) return;
		Vector3 center = mTrans.InverseTransformPoint(mPanel.transform.TransformPoint(mPanel.clipCenter));
		float c = mHorizontal ? center.x : center.y;
		for (int i = 0; i < mChildren.Count; ++i)
		{
			Transform t = mChildren[i];
			Vector3 pos = t.localPosition;
			float d = (mHorizontal ? pos.x : pos.y) - c;
			bool moved = false;
			while (d < -extents || d > extents)
			{
				float shift = d < 0f ? extents * 2f : -extents * 2f;
				if (mHorizontal) pos.x += shift; else pos.y += shift;
				int realIndex = Mathf.RoundToInt((mHorizontal ? pos.x : pos.y) / itemSize);
				if (minIndex != maxIndex && (realIndex < minIndex || realIndex > maxIndex)) break;
				t.localPosition = pos;
				d += shift;
				moved = true;
			}
			if (moved || mFirstTime) UpdateItem(t, i);
		}
	}

	protected virtual void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem == null) return;
		int realIndex = Mathf.RoundToInt((mHorizontal ? item.localPosition.x : item.localPosition.y) / itemSize);
		onInitializeItem(item.gameObject, index, realIndex);
	}
}
