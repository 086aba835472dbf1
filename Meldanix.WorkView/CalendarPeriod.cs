namespace Meldanix.WorkView
{
    /// <summary>
    /// Period of time the management calendar should represent for data 
    /// collection purposes
    /// </summary>
    public enum CalendarPeriod
    {
        /// <summary>
        /// Represent data on a monthly schedule
        /// </summary>
        Monthly = 0,

        /// <summary>
        /// Represent data on a weekly schedule
        /// </summary>
        Weekly = 1
    }
}
