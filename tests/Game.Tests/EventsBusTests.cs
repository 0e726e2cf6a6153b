/*
 * Checks that an event published and a listener removed from inside a handler both wait until the
 * delivery in progress has ended, and that removed listeners then get nothing.
 */
using System.Collections.Generic;
using Xunit;

public class EventsBusTests
{
	private class First : IEvent { }
	private class Second : IEvent { }

	[Fact]
	public void PublishAndRemoveMadeDuringDeliveryWaitForItsEnd()
	{
		var log = new List<string>();
		EventsBus.Handler late = e => log.Add("late");
		EventsBus.Handler second = e => log.Add("second");
		EventsBus.Handler first = e =>
		{
			log.Add("first");
			EventsBus.Publish(new Second());
			EventsBus.RemoveEventListener(late);
			log.Add("first done");
		};
		EventsBus.AddEventListener(typeof(First), first);
		EventsBus.AddEventListener(typeof(First), late);
		EventsBus.AddEventListener(typeof(Second), second);

		EventsBus.Publish(new First());
		// The delivery to first's listeners finishes, with late still called, before Second is
		// delivered. If the publish went out at once, second would come before first done.
		Assert.Equal(new List<string> { "first", "first done", "late", "second" }, log);

		log.Clear();
		EventsBus.RemoveEventListener(first);
		EventsBus.RemoveEventListener(second);
		EventsBus.Publish(new First());
		EventsBus.Publish(new Second());
		Assert.Empty(log);
	}
}
