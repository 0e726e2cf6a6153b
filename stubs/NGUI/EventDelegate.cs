// Stand-in for NGUI's EventDelegate: a callback kept in lists (onClick, onChange, onFinished) and
// run by EventDelegate.Execute; two delegates of the same method and target are equal, as in NGUI.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	private Callback _callback;

	/// <summary>A one-shot delegate leaves its list when it has run.</summary>
	public bool oneShot;

	public EventDelegate(Callback call)
	{
		_callback = call;
	}

	public bool Execute()
	{
		if (_callback == null)
			return false;
		_callback();
		return true;
	}

	public void Clear()
	{
		_callback = null;
	}

	public override bool Equals(object obj)
	{
		var other = obj as EventDelegate;
		if (obj == null || other != null)
			return Equals(_callback, other == null ? null : other._callback);
		return obj is Callback && obj.Equals(_callback);
	}

	public override int GetHashCode()
	{
		return _callback == null ? 0 : _callback.GetHashCode();
	}

	/// <summary>Runs every delegate of the list; a delegate may change the list while it runs.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		for (int i = 0; i < list.Count;)
		{
			var del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count)
					break;
				if (list[i] != del)
					continue;
				if (del.oneShot)
				{
					list.RemoveAt(i);
					continue;
				}
			}
			++i;
		}
	}
}
