/*
 * Handlers sit in a static map keyed by the exact event type, and Publish looks up the event's
 * runtime type, so a handler added for a base type or an interface is never called. Adding takes
 * effect at once, even during a delivery. Queued publishes and removes run first in, first out
 * once the current delivery ends.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Delivers each published event to the handlers added for its type. A publish or a remove made
/// while an event is delivered waits until that delivery ends.
/// </summary>
public static class EventsBus
{
	public delegate void Handler(IEvent @event);

	private static readonly Dictionary<Type, List<Handler>> _handlers = new Dictionary<Type, List<Handler>>();
	private static readonly Queue<IDeferredAction> _deferredActions = new Queue<IDeferredAction>();
	private static bool _isPublishing;

	public static void AddEventListener(Type eventType, Handler handler)
	{
		List<Handler> handlers;
		if (!_handlers.TryGetValue(eventType, out handlers))
		{
			handlers = new List<Handler>();
			_handlers.Add(eventType, handlers);
		}
		handlers.Add(handler);
	}

	public static void RemoveEventListener(Handler handler)
	{
		if (_isPublishing)
		{
			_deferredActions.Enqueue(new RemoveDeferredAction(handler));
			return;
		}
		foreach (var handlers in _handlers.Values)
		{
			handlers.RemoveAll(h => h == handler);
		}
	}

	public static void Publish(IEvent @event)
	{
		if (_isPublishing)
		{
			_deferredActions.Enqueue(new PublishDeferredAction(@event));
			return;
		}
		_isPublishing = true;
		try
		{
			List<Handler> handlers;
			if (_handlers.TryGetValue(@event.GetType(), out handlers))
			{
				// The array snapshot lets handlers add listeners without breaking this loop. A
				// handler added now first hears the next event.
				foreach (var handler in handlers.ToArray())
				{
					handler(@event);
				}
			}
		}
		finally
		{
			// If a handler throws, the flag still resets, but the exception skips the drain below.
			// Queued actions then wait until some later Publish finishes.
			_isPublishing = false;
		}
		while (_deferredActions.Count > 0 && !_isPublishing)
		{
			var action = _deferredActions.Dequeue();
			switch (action.ActionType())
			{
				case DeferredActions.Publish:
					Publish(((PublishDeferredAction) action).Event);
					break;
				case DeferredActions.Remove:
					RemoveEventListener(((RemoveDeferredAction) action).HandlerToRemove);
					break;
			}
		}
	}
}
