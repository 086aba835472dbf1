/*
 * Lists the text rows of agenda items, turning them into an ElementList or picking one text by its
 * type.
 */
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	public class AgendaTextList : DataObjectList<AgendaText>
	{
		public ElementList ToElementList()
		{
			ElementList elementList = new ElementList("AgendaText");

			foreach (AgendaText agendaText in this)
			{
				elementList.Add(agendaText.ToElement());
			}

			return elementList;
		}

		public AgendaText GetFieldByFieldTypeId(long fieldTypeId)
		{
			// SingleOrDefault returns null when no text has that type and throws
			// InvalidOperationException when two or more do.
			return this.SingleOrDefault(a => a.TextTypeID == fieldTypeId);
		}
	}
}
