// Stand-in for the NGUI Unity asset: the widgets, which hold what they would draw; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public override float alpha { get { return color.a; } set { color.a = value; } }

	public Vector2 localSize { get { return new Vector2(width, height); } }

	// The size of the art is the renderer's, so the widget keeps its own size.
	public void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget
{
	float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}

public class UILabel : UIWidget
{
	string mText = "";
	public Color gradientTop = Color.white;
	public Color gradientBottom = Color.white;

	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UIAtlas : MonoBehaviour { }

public class UIRoot : MonoBehaviour { }

public class UIPanel : UIRect
{
	public delegate void OnClippingMoved(UIPanel panel);

	public OnClippingMoved onClipMove;
	float mAlpha = 1f;
	Vector2 mClipCenter;
	Vector2 mClipOffset;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	// Moving the clip region (scrolling) tells onClipMove.
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset.x == value.x && mClipOffset.y == value.y) return;
			mClipOffset = value;
			if (onClipMove != null) onClipMove(this);
		}
	}

	// The centre of the clip region in the panel's space, where the scrolled content is seen.
	public Vector3 clipCenter { get { return new Vector3(mClipCenter.x + mClipOffset.x, mClipCenter.y + mClipOffset.y, 0f); } }

	// x and y are the lower left corner of the clip region.
	public void SetRect(float x, float y, float width, float height)
	{
		mClipCenter = new Vector2(x + width * 0.5f, y + height * 0.5f);
	}
}
