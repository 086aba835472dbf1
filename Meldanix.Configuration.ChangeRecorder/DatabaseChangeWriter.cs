/*
 * Saves a ChangeEvent as one changeevent row plus one changeeventitem row per queued item, linked
 * by the parent's changeeventnum; events with no items write nothing.
 */
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Configuration.ChangeRecorder
{
	internal class DatabaseChangeWriter : IChangeWriter
	{
		private readonly DatabaseContext _dbContext;

		public DatabaseChangeWriter(DatabaseContext context)
		{
			_dbContext = context;
		}

		public void PersistChangeEvent(ChangeEvent set)
		{
			if (set.QueuedChanges.HasItems())
			{
				var eventToInsert = new changeevent { datechanged = set.Time, usernum = set.User.ID, eventsource = (int)set.Source, description = set.Description };
				_dbContext.Insert(eventToInsert, false);
				// changeeventnum is read only after the parent insert, so each item row gets the
				// number the inserted parent holds.
				set.QueuedChanges.SafeForEach(x => PersistChangeEventItem(x, eventToInsert.changeeventnum));
			}
		}

		private void PersistChangeEventItem(IChangeEventItem item, long parentEventNum)
		{
			// The id is stored as text, and the table name is not stored.
			var eventToInsert = new changeeventitem { changeeventnum = parentEventNum, itemchangedid = item.GetItemId().ToString(), itemchangedname = item.GetItemName(), itemchangedtype = (long)item.GetTypeId(), changetype = (int)item.GetChangeType() };
			_dbContext.Insert(eventToInsert, false);
		}

	}
}
