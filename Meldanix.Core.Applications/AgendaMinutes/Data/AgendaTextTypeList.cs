/*
 * Loads text field types, either all of them or those of a single form revision, using a new
 * DataAccess on each call.
 */
using System.Collections.Generic;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	public class AgendaTextTypeList : DataObjectList<AgendaTextType>
	{
		public static AgendaTextTypeList GetFieldTypes(Session session)
		{
			DataAccess db = new DataAccess(session);
			return db.GetFieldTypes(); 
		}

		/// <summary>
		/// Unlike GetFieldTypes, returns a SortedList ordered by its long key instead of an
		/// AgendaTextTypeList.
		/// </summary>
		public static SortedList<long, AgendaTextType> GetFieldTypesForForm(Session session, long formID, 
			long formRevisionNumber)
		{
			DataAccess db = new DataAccess(session);
			return db.GetFieldTypesForForm(formID, formRevisionNumber); 
		}
	}
}
