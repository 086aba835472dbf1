/*
 * Wraps one amaieventorder row, which holds a sequence number for an agenda item. Adding, updating
 * and deleting go through static methods on MinutesDataAccess.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	public class EventOrder : CoreDataObjectContainerSessionBased<amaieventorder>
	{
		public long ID
		{
			get { return dataObject.amaieventordernum; }
			set { dataObject.amaieventordernum = value; }
		}

		public long AgendaItemID
		{
			get { return dataObject.agendaitemnum; }
			set { dataObject.agendaitemnum = value; }
		}

		public long Sequence
		{
			get { return dataObject.seqnum; }
			set { dataObject.seqnum = value; }
		}

		public static long Add(Session session, EventOrder eventOrder)
		{
			MinutesDataAccess db = new MinutesDataAccess(session);
			db.AddEventOrder(eventOrder);
            // The id comes from the object after AddEventOrder runs, not from a value returned by
            // the call.
            return eventOrder.ID;
		}

		public static void Update(Session session, EventOrder eventOrder)
		{
			MinutesDataAccess db = new MinutesDataAccess(session);
			db.UpdateEventOrder(eventOrder);
		}

		public static void Delete(Session session, EventOrder eventOrder)
		{
			MinutesDataAccess db = new MinutesDataAccess(session);
			db.DeleteEventOrder(eventOrder);
		}
	}
}
