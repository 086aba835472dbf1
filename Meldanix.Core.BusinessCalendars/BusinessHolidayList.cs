using Meldanix.Data.Legacy;

namespace Meldanix.Core.BusinessCalendars
{
    /// <summary>Represents a list of holidays in a business calendar.</summary>
    public class BusinessHolidayList : DataObjectList<BusinessHoliday>
    {
        #region constructors

        /// <summary>Initializes a new BusinessHolidayList instance.</summary>
        public BusinessHolidayList() : base() { }

        #endregion
    }
}
