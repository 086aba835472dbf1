/*
 * Wraps one amattendtype row, an attendance status type with id, description and status value, and
 * offers static add, delete and list calls through MinutesDataAccess.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	public class AttendanceStatusType : DataObjectContainer<amattendtype>
	{
		public long ID
		{
			get { return dataObject.amattendtypenum; }
			set { dataObject.amattendtypenum = value; }
		}

		public string Description
		{
			get { return dataObject.amattenddescription; }
			set { dataObject.amattenddescription = value; }
		}

		/// <summary>The type's name: its description, the only text the row holds.</summary>
		public string Name
		{
			get { return Description; }
		}

		public long AttendanceStatus
		{
			get { return dataObject.amattendstatus; }
			set { dataObject.amattendstatus = value; }
		}

		public AttendanceStatusType ()
		{
		}

		public AttendanceStatusType (amattendtype item)
		{
			dataObject = item;
		}
		
		/// <summary>
		/// The id is read back from the object after AddAttendanceType runs, so it is whatever
		/// value the data access leaves in ID.
		/// </summary>
		public static long Add(Session session, AttendanceStatusType attendanceStatusType)
		{
			MinutesDataAccess dataAccess = new MinutesDataAccess(session);
			
			dataAccess.AddAttendanceType(attendanceStatusType);

            return attendanceStatusType.ID;
		}
		
		public static void Delete(Session session, AttendanceStatusType attendanceStatusType)
		{
			MinutesDataAccess dataAccess = new MinutesDataAccess(session);
			
			dataAccess.DeleteAttendanceType(attendanceStatusType);
		}
		
		/// <summary>
		/// AttendanceStatusTypeList.GetAttendanceStatusTypes loads through DataAccess instead.
		/// </summary>
		public static AttendanceStatusTypeList GetAttendanceStatusTypeList(Session session)
		{
			MinutesDataAccess dataAccess = new MinutesDataAccess(session);
			
			return dataAccess.GetAttendanceStatusTypeList();
		}
	}
}
