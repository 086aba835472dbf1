using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Media.Data
{
	/// <summary>
	/// Data access for media event point records; each instance is bound to one session and its
	/// data source.
	/// </summary>
	internal class MediaEventPointDataAccess : DataAccessBase, IMediaEventPointDataAccess
	{
		/// <summary>
		/// Event points for one media, sorted by ascending event time offset so callers get them in
		/// playback order.
		/// </summary>
		private static IQuery _eventPointListQuery = Select.From<mpeventpoint>().Where.Column(mpeventpoint.Columns.MPMEDIANUM).Equals.Value.OrderAscendingBy.Column(mpeventpoint.Columns.EVENTTIMEOFFSET).EndQuery;
		private static IQuery _eventPointQuery = Select.From<mpeventpoint>().Where.Column(mpeventpoint.Columns.MPEVENTPOINTNUM).Equals.Value.EndQuery;

		private Core.Session _session = null;

		public MediaEventPointDataAccess(Core.Session session) : base(session.DataSourceName)
		{
			_session = session;
		}

		/// <summary>
		/// Hands the owning session to each attached operation; without a session nothing is set
		/// and the base behavior applies.
		/// </summary>
		protected internal override void OnSessionAttach(ISessionState obj)
		{
			if (_session != null)
			{
				obj.SessionObject = _session;
			}
		}

		/// <summary>
		/// Given a media object, returns the event points associated with that media.
		/// </summary>
		/// <param name="mediaID"></param>
		/// <returns></returns>
		public MediaEventPointList GetEventPointList(long mediaID)
		{
			return _eventPointListQuery.ExecuteListAs<MediaEventPointList>(NewDataOperation(), mediaID);
		}

		/// <summary>
		/// Given an event point ID, returns the associated event point record.
		/// </summary>
		/// <param name="eventPointID"></param>
		/// <returns></returns>
		public MediaEventPoint GetEventPoint(long eventPointID)
		{
			return _eventPointQuery.ExecuteAs<MediaEventPoint>(NewDataOperation(), eventPointID);
		}

		/// <summary>
		/// Creates the given event point in the database.
		/// </summary>
		/// <param name="eventPoint"></param>
		/// <returns></returns>
		public long CreateEventPoint(MediaEventPoint eventPoint)
		{
			// The ID is read back after the insert, so it reflects whatever the insert assigned to
			// the record.
			NewDataOperation().Insert(eventPoint);

			return eventPoint.ID;
		}

		/// <summary>
		/// Updates the values of the given event point.
		/// </summary>
		/// <param name="eventPoint"></param>
		public void UpdateEventPoint(MediaEventPoint eventPoint)
		{
			NewDataOperation().Update(eventPoint);
		}

		/// <summary>
		/// Updates only the trim time offset
		/// </summary>
		/// <param name="eventPoint"></param>
		public void UpdateTrimTimeOffset(MediaEventPoint eventPoint)
		{
			// Writes only the trim time offset column, matched by event point ID, so other columns
			// changed in memory are not saved.
			DataOperation op = NewDataOperation();

			WhereClause where = new WhereClause();
			where.Add(mpeventpoint.Columns.MPEVENTPOINTNUM, eventPoint.ID, Meldanix.Data.Operator.Equals);

			op.Update(eventPoint, where, mpeventpoint.Columns.TRIMTIMEOFFSET);
		}

		/// <summary>
		/// Updates only the event time offset
		/// </summary>
		/// <param name="eventPoint"></param>
		public void UpdateEventTimeOffset(MediaEventPoint eventPoint)
		{
			// Only update the event time offset column
			DataOperation op = NewDataOperation();

			// Matched by event point ID so only this row is changed, and only its event time
			// offset column.
			WhereClause where = new WhereClause();
			where.Add(mpeventpoint.Columns.MPEVENTPOINTNUM, eventPoint.ID, Meldanix.Data.Operator.Equals);

			op.Update(eventPoint, where, mpeventpoint.Columns.EVENTTIMEOFFSET);
		}

		/// <summary>
		/// Removes the given event point.
		/// </summary>
		/// <param name="eventPoint"></param>
		public void RemoveEventPoint(MediaEventPoint eventPoint)
		{
			NewDataOperation().Delete(eventPoint);
		}
	}
}
