/*
 * Hands a ChangeEvent to its writers: Create pairs a logging writer with a database writer, and
 * the static PersistChanges overloads build the event from loose items before passing it on. Each
 * writer is given the same event through SafeForEach.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Data;
using Meldanix.Logging;
using System;
using System.Collections.Generic;

namespace Meldanix.Configuration.ChangeRecorder
{
	public sealed class ChangeRecorder
	{
		private readonly IEnumerable<IChangeWriter> _changeWriters;

		public static ChangeRecorder Create(DatabaseContext context)
		{
			return new ChangeRecorder(new IChangeWriter[] { new LoggingChangeWriter(Logger.ILogger), new DatabaseChangeWriter(context) });
		}

		public static void PersistChanges(IUser user, DateTime time, ChangeEventSource source, DatabaseContext context, IEnumerable<IChangeEventItem> changes)
		{
			// The event's description stays empty, so only the items carry detail.
			var set = new ChangeEvent(user, string.Empty, time, source);
			set.QueueChangesForTracking(changes);
			Create(context).PersistChanges(set);
		}

		/// <summary>
		/// As the list form, for changes given one by one.
		/// </summary>
		public static void PersistChanges(IUser user, DateTime time, ChangeEventSource source, DatabaseContext context, params IChangeEventItem[] changes)
		{
			// The cast selects the list overload; passing the array as it is would bind back to
			// this params overload and recurse without end.
			PersistChanges(user, time, source, context, (IEnumerable<IChangeEventItem>)changes);
		}

		private ChangeRecorder(IEnumerable<IChangeWriter> writers)
		{
			_changeWriters = writers;
		}

		public void PersistChanges(ChangeEvent set)
		{
			_changeWriters.SafeForEach(writer => writer.PersistChangeEvent(set));
		}

		public void RecordTscHasCompleted(IUser user, DateTime timeOfCompletion, string dataSourceName, DatabaseContext context)
		{
			string eventName = "Test Environment Created from Data Source: " + dataSourceName.ToUpper();

			ChangeEvent set = new ChangeEvent(user, string.Empty, timeOfCompletion, ChangeEventSource.TenantSnapshotCreation);
			// Example: data source "prod" gives the item name "Test Environment Created from Data
			// Source: PROD"; id -1 is not 0, so the queue keeps it.
			var tscEvent = new ChangeEventItem(ChangeType.Insert, eventName, "", -1, MigrationItemType.None);

			set.QueueChangeForTracking(tscEvent);

			PersistChanges(set);
		}
	}
}
