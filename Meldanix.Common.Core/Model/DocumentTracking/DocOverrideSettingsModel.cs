/*
 * Holds a document-tracking expiration override: the expiration type and cycle, a month-day date,
 * a day count and a warning period, as typed accessors over ModelBase's keyed store.
 */
namespace Meldanix.Common.Core.Model.DocumentTracking
{
    public class DocOverrideSettingsModel : ModelBase
    {
        public Meldanix.Common.Core.DocTrackExpirationCycleType ExpirationCycle
        {
            get { return GetValue<Meldanix.Common.Core.DocTrackExpirationCycleType>("ExpirationCycle"); }
            set { SetValue("ExpirationCycle", value); }
        }
        public System.DateTime ExpirationMonthDay
        {
            get { return GetValue<System.DateTime>("ExpirationMonthDay"); }
            set { SetValue("ExpirationMonthDay", value); }
        }
        public long ExpirationNumberOfDays
        {
            get { return GetValue<long>("ExpirationNumberOfDays"); }
            set { SetValue("ExpirationNumberOfDays", value); }
        }
        public Meldanix.Common.Core.DocTrackExpirationType ExpirationType
        {
            get { return GetValue<Meldanix.Common.Core.DocTrackExpirationType>("ExpirationType"); }
            set { SetValue("ExpirationType", value); }
        }
        /// <summary>
        /// WarningPeriod and ExpirationNumberOfDays are longs, and this class applies no unit or
        /// range check to them.
        /// </summary>
        public long WarningPeriod
        {
            get { return GetValue<long>("WarningPeriod"); }
            set { SetValue("WarningPeriod", value); }
        }
    }
}
