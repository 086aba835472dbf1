using System;
using Meldanix.Common;
using Meldanix.Core.BusinessCalendars;
using Meldanix.Data.Legacy;
using CSchema=FenteLor.businessholiday;

namespace Meldanix.Core.BusinessCalendars
{
    /// <summary>Represents a day or time period the business is closed despite normal business hours.</summary>
    public class BusinessHoliday : CoreDataObjectContainerDataSourceBased<CSchema>
    {

        #region constructors

        /// <summary>Initializes a new BusinessHoliday instance.</summary>
        public BusinessHoliday() : base() { }

        #endregion

        /// <summary>Gets the calendar to which this entry belongs.</summary>
        public BusinessCalendar Calendar
        {
            get
            {
                return BusinessCalendar.FromID(base.DataSourceName, base.dataObject.wcalnum);
            }
        }

        /// <summary>Gets the start date of this holiday.</summary>
        public DateTime StartDateTime
        {
            get
            {
                // The stored times are minutes after midnight and are combined with the date part
                // only of startdate and enddate.
                int hour = OnBaseUtility.ConvertToInt32(base.dataObject.wstarttime / 60);
                int minute = OnBaseUtility.ConvertToInt32(base.dataObject.wstarttime % 60);
                return new DateTime(base.dataObject.startdate.Year, base.dataObject.startdate.Month, base.dataObject.startdate.Day, hour, minute, 0);
            }
        }

        /// <summary>Gets the end date of this holiday.</summary>
        public DateTime EndDateTime
        {
            get
            {
                int hour = OnBaseUtility.ConvertToInt32(base.dataObject.wendtime / 60);
                int minute = OnBaseUtility.ConvertToInt32(base.dataObject.wendtime % 60);
                return new DateTime(base.dataObject.enddate.Year, base.dataObject.enddate.Month, base.dataObject.enddate.Day, hour, minute, 0);
            }
        }
    }
}
