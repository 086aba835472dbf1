/*
 * A typed list of EventOrder objects with no members of its own.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	public class EventOrderList : DataObjectList<EventOrder>
	{
	}
}
