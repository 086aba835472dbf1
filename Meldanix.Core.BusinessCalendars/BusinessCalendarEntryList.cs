using Meldanix.Data.Legacy;

namespace Meldanix.Core.BusinessCalendars
{
    /// <summary>Represents a list of work periods in a calendar.</summary>
    public class BusinessCalendarEntryList : DataObjectList<BusinessCalendarEntry>
    {
        #region constructors

        /// <summary>Initializes a new BusinessCalendarEntryList instance.</summary>
        public BusinessCalendarEntryList() : base() { }

        #endregion
    }
}
