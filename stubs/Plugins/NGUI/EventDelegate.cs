// Stand-in for the NGUI Unity asset: the callback lists that widgets raise (onClick, onChange, onSubmit, onFinished).
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public void Execute()
	{
		if (mCallback != null) mCallback();
	}

	// Runs every delegate of the list; a copy is walked so a callback may change the list.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray()) del.Execute();
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback call)
	{
		EventDelegate del = new EventDelegate(call);
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, Callback call)
	{
		list.Clear();
		Add(list, call);
	}
}
