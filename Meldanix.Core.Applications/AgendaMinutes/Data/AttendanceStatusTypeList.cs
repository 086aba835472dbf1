/*
 * Lists attendance status types, with a lookup by id and a loader.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	public class AttendanceStatusTypeList : DataObjectList<AttendanceStatusType>
	{
		/// <summary>
		/// Scans in order and stops at the first match, so an empty list returns false.
		/// </summary>
		public bool Contains(long id)
		{
			bool exists = false;
			
			foreach (AttendanceStatusType attendanceStatusType in this)
			{
				if (attendanceStatusType.ID == id)
				{
					exists = true;
					break;
				}
			}	
			
			return exists;		
		}
		
		public static AttendanceStatusTypeList GetAttendanceStatusTypes(Session session)
		{
			DataAccess dataAccess = new DataAccess(session);
			
			return dataAccess.GetAttendanceStatusTypes();
		}
	}
}
