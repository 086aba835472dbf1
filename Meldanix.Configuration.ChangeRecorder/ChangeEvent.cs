/*
 * Holds one action's changed items under a shared user, time and source, so writers can store or
 * log them as a unit; items enter only through the queue methods.
 */
using Meldanix.Common.Core.ChangeControl;
using System;
using System.Collections.Generic;

namespace Meldanix.Configuration.ChangeRecorder
{
	public class ChangeEvent
	{
		public string Description { get; } = string.Empty;
		public IUser User { get; }
		public DateTime Time { get; }
		public ChangeEventSource Source { get; }
		private readonly List<IChangeEventItem> _queuedChanges = new List<IChangeEventItem>();

		public ChangeEvent(IUser user, string description, DateTime time, ChangeEventSource source)
		{
			Description = description ?? string.Empty;
			User = user;
			Time = time;
			Source = source;
		}

		public void QueueChangeForTracking(IChangeEventItem eventToQueue)
		{
			// Items with id 0 are silently dropped, so they reach no writer; any other id,
			// including -1, is kept.
			if (eventToQueue.GetItemId() != default(long))
				_queuedChanges.Add(eventToQueue);
		}

		public void QueueChangesForTracking(IEnumerable<IChangeEventItem> eventsToQueue)
		{
			eventsToQueue.SafeForEach(x => QueueChangeForTracking(x));
		}

		public IEnumerable<IChangeEventItem> QueuedChanges => _queuedChanges;
	}
}
