// Stand-in for the NGUI Unity asset: tweens, which move a value over frames of the player loop.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public GameObject eventReceiver;
	public string callWhenFinished;
	bool mStarted;
	float mStartTime;
	float mFactor;
	int mDirection = 1;

	// Sets the value for a factor from 0 (from) to 1 (to).
	protected abstract void OnUpdate(float factor);

	// Once runs to the end and stops, then runs onFinished and sends callWhenFinished to the
	// eventReceiver; Loop starts again; PingPong turns back at each end.
	void Update()
	{
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = Time.time + delay;
		}
		if (Time.time < mStartTime) return;
		mFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mDirection;
		if (style == Style.Loop && mFactor > 1f) mFactor -= (float)System.Math.Floor(mFactor);
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mDirection = -mDirection;
		}
		if (style == Style.Once && (mDirection > 0 ? mFactor >= 1f : mFactor <= 0f))
		{
			mFactor = mDirection > 0 ? 1f : 0f;
			OnUpdate(mFactor);
			enabled = false;
			EventDelegate.Execute(onFinished);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		else OnUpdate(mFactor);
	}

	// Plays on from where it is, toward to (forward) or back toward from.
	public void Play(bool forward)
	{
		mDirection = forward ? 1 : -1;
		enabled = true;
	}

	// Makes (or reuses) the tween of that type on go and starts it from 0; with no duration it
	// jumps to the end at once.
	public static T Begin<T>(GameObject go, float duration, float delay = 0f) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1;
		comp.style = Style.Once;
		comp.duration = duration;
		comp.delay = delay;
		comp.enabled = true;
		return comp;
	}

	protected static T Finish<T>(T comp) where T : UITweener
	{
		if (comp.duration <= 0f)
		{
			comp.OnUpdate(1f);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate(float factor) { value = from * (1f - factor) + to * factor; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.value;
		comp.to = pos;
		return Finish(comp);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float factor) { value = from * (1f - factor) + to * factor; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		return Finish(comp);
	}
}

// Fades the UIRect (widget or panel) on its object.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	float mAlpha = 1f;

	public float value
	{
		get { UIRect rect = GetComponent<UIRect>(); return rect != null ? rect.alpha : mAlpha; }
		set { UIRect rect = GetComponent<UIRect>(); mAlpha = value; if (rect != null) rect.alpha = value; }
	}

	protected override void OnUpdate(float factor) { value = from + (to - from) * factor; }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration, delay);
		comp.from = comp.value;
		comp.to = alpha;
		return Finish(comp);
	}
}

// Plays the tweens on tweenTarget (else on its own object), and on its children with includeChildren.
public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public bool includeChildren;

	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		foreach (UITweener tw in includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>()) tw.Play(forward);
	}
}

// Flips a sprite through the frames whose names start with namePrefix; the frames are art, so
// only the prefix is kept.
public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix;
}
