using Meldanix.Data.Legacy;

namespace Meldanix.Core.BusinessCalendars
{
    /// <summary>Represents a list of calendars containing work periods.</summary>
    public class BusinessCalendarList : DataObjectList<BusinessCalendar>
    {
        #region constructors

        /// <summary>Initializes a new BusinessCalendarList instance.</summary>
        public BusinessCalendarList() : base() { }

        #endregion
    }
}
