using System;
using Meldanix.Common;
using Meldanix.Core.BusinessCalendars.Data;
using Meldanix.Data.Legacy;
using LinqToSQL=FenteLor;

namespace Meldanix.Core.BusinessCalendars
{
    /// <summary>Represents a user's time off period.</summary>
    public class UserTimeOff : CoreDataObjectContainerDataSourceBased<LinqToSQL.usertimeoff>
    {

        #region fields
        private DateTime _start = DateTime.MinValue;
        private DateTime _end = DateTime.MinValue;
        private object _lock = new object();
        #endregion

        #region properties

        /// <summary>Gets the UserInfo associated with this ID.</summary>
        public UserInfo UserInfo => UserInfoList.GetCachedUserInfo(DataSourceName).Find(dataObject.usernum);

        /// <summary>Gets the start date and time.</summary>
        public System.DateTime Start
        {
            get
            {
                // DateTime.MinValue marks the value as not yet computed. A start time of 0 or less
                // means midnight.
                if (_start == DateTime.MinValue)
                {
                    lock (_lock)
                    {
                        if (_start == DateTime.MinValue)
                        {
                            int hour = 0, minute = 0;
                            if (base.dataObject.wstarttime > 0)
                            {
                                hour = OnBaseUtility.ConvertToInt32(base.dataObject.wstarttime / 60);
                                minute = OnBaseUtility.ConvertToInt32(base.dataObject.wstarttime % 60);
                            }
                            _start = new DateTime(base.dataObject.startdate.Year, base.dataObject.startdate.Month, base.dataObject.startdate.Day, hour, minute, 0);
                        }
                    }
                }
                return _start;
            }
        }

        /// <summary>Gets the end date and time.</summary>
        public System.DateTime End
        {
            get
            {
                if (_end == DateTime.MinValue)
                {
                    lock (_lock)
                    {
                        if (_end == DateTime.MinValue)
                        {
                            // An end time of 0 or less means 23:59, so the whole end date counts
                            // except its last minute.
                            int hour = 23, minute = 59;
                            if (base.dataObject.wendtime > 0)
                            {
                                hour = OnBaseUtility.ConvertToInt32(base.dataObject.wendtime / 60);
                                minute = OnBaseUtility.ConvertToInt32(base.dataObject.wendtime % 60);
                            }
                            _end = new DateTime(base.dataObject.enddate.Year, base.dataObject.enddate.Month, base.dataObject.enddate.Day, hour, minute, 0);
                        }
                    }
                }
                return _end;
            }
        }

        /// <summary>Returns true if the start is at the beginning of a day, or false if the user takes off a part of the day.</summary>
        public bool AllDayStart => Start.TimeOfDay == TimeSpan.Zero;

		/// <summary>Returns true if the end is at the beginning or end of a day, or false if the user takes off a part of the day.</summary>
		public bool AllDayEnd => End.TimeOfDay == TimeSpan.Zero || End.TimeOfDay == new TimeSpan(23, 59, 0);

		#endregion

		#region constructors

		/// <summary>Initializes a new UserTimeOff instance.</summary>
		public UserTimeOff() : base() { }

        #endregion

        internal static bool UserIsAvailableForWork(Session session, long userid, DateTime datetimetocheck)
        {
            UserTimeOffList timeOff = CalendarDataAccessRegistry.Instance.GetService().Create(session)
						      .GetUserTimeOffEntries(userid);
            bool userIsAvailable = true;
            foreach (UserTimeOff entry in timeOff)
            {
                // A period covers its start moment but not its end moment. The entries are read
                // again on every call.
                if (datetimetocheck >= entry.Start && datetimetocheck < entry.End)
                {
                    userIsAvailable = false;
                    break;
                }

            }

            return userIsAvailable;
        }
    }
}
