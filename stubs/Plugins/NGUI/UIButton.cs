// Stand-in for the NGUI Unity asset: the controls (buttons, toggles, inputs, lists, bars) and their events.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public GameObject tweenTarget;
	public Color defaultColor = Color.white;
	public Color hover = Color.white;
	public Color pressed = new Color(0.75f, 0.75f, 0.75f);
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f);
	protected State mState = State.Normal;

	public State state { get { return mState; } set { SetState(value, false); } }

	// Tints the target widget (the tweenTarget, else this object's) with the state's colour.
	public virtual void SetState(State state, bool instant)
	{
		mState = state;
		UIWidget w = GetTarget<UIWidget>();
		if (w != null) w.color = state == State.Hover ? hover : state == State.Pressed ? pressed : state == State.Disabled ? disabledColor : defaultColor;
	}

	protected T GetTarget<T>() where T : Component
	{
		return (tweenTarget != null ? tweenTarget : gameObject).GetComponent<T>();
	}
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	string mNormalSprite;
	bool mIsEnabled = true;

	public string normalSprite
	{
		get { return mNormalSprite; }
		set { mNormalSprite = value; if (mState == State.Normal) SetSprite(value); }
	}

	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set
		{
			if (mIsEnabled == value) return;
			mIsEnabled = value;
			SetState(value ? State.Normal : State.Disabled, true);
		}
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		string sp = state == State.Hover ? hoverSprite : state == State.Pressed ? pressedSprite : state == State.Disabled ? disabledSprite : null;
		SetSprite(string.IsNullOrEmpty(sp) ? mNormalSprite : sp);
	}

	void SetSprite(string sp)
	{
		UISprite s = GetTarget<UISprite>();
		if (s != null && !string.IsNullOrEmpty(sp)) s.spriteName = sp;
	}

	// A click (SendMessage("OnClick") on the object) runs onClick while the button is enabled.
	public void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

public class UIToggle : UIWidgetContainer
{
	static List<UIToggle> list = new List<UIToggle>();

	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mIsActive;
	bool mStarted;

	// Before Start the value is startsActive; after it, setting the value is Set(value, true).
	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set { if (mStarted) Set(value, true); else startsActive = value; }
	}

	void OnEnable() { list.Add(this); }

	void OnDisable() { list.Remove(this); }

	void Start()
	{
		if (!mStarted) Set(startsActive, false);
	}

	// A toggle that turns on turns the others of its group off; notify runs onChange on a change.
	public void Set(bool state, bool notify = true)
	{
		if (!mStarted)
		{
			mStarted = true;
			mIsActive = startsActive;
		}
		if (mIsActive == state) return;
		mIsActive = state;
		if (state && group != 0)
			foreach (UIToggle t in list.ToArray())
				if (t != this && t.group == group && t.value) t.Set(false, notify);
		if (notify) EventDelegate.Execute(onChange);
	}

	// A click flips the toggle; one that is on in a group stays on.
	public void OnClick()
	{
		if (enabled && !(group != 0 && value)) value = !value;
	}
}

public class UIInput : MonoBehaviour
{
	public int characterLimit;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	string mValue = "";

	// Setting the text cuts it to characterLimit and runs onChange when it differs.
	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
			if (mValue == value) return;
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}

	// The Enter key: runs onSubmit.
	public void Submit()
	{
		EventDelegate.Execute(onSubmit);
	}
}

public class UIPopupList : UIWidgetContainer
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string mValue;

	public string value
	{
		get { return mValue; }
		set { if (mValue == value) return; mValue = value; EventDelegate.Execute(onChange); }
	}
}

public class UIProgressBar : UIWidgetContainer
{
	public UIWidget foregroundWidget;
	float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}

	public void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}
}

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	// The touch that the last press, click or drag came from; whoever presses sets pos.
	public static MouseOrTouch currentTouch = new MouseOrTouch();

	// The camera of the UI: the one that carries a UICamera.
	public static Camera mainCamera
	{
		get
		{
			UICamera cam = FindObjectOfType<UICamera>();
			return cam != null ? cam.GetComponent<Camera>() : null;
		}
	}
}
