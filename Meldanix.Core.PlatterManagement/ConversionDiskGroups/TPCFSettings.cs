/*
 * Wraps a tpcfsettings row, exposing its flag bits as booleans and its numeric columns with
 * defaults. A stored 0 in any numeric column reads as the default, and a null row is replaced by
 * an empty one, so every getter works without stored settings.
 */
using System;
using Schema = FenteLor;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class TPCFSettings
    {
        private const long DefaultFailureThreshold = 5;
        private const long DefaultDaysUntilReprocess = 30;
        private const long DefaultQueueResetTime = 60;
        private const long DefaultItemsPerQueue = 1000;

        internal Schema.tpcfsettings DataObject { get; set; }

        internal TPCFSettings(Schema.tpcfsettings dataObject)
        {
            DataObject = dataObject ?? new Schema.tpcfsettings();
        }

        internal TPCFSettings() : this(new Schema.tpcfsettings()) { }

        /// <summary>
        /// Values combine as bits in the single flags column; e.g. 5 means UseWorkerProcess and
        /// DisablePerformanceMetrics.
        /// </summary>
        [Flags()]
        internal enum SettingsFlags : long
        {
            UseWorkerProcess = 1,
            SchedulerProcessLocally = 2,
            DisablePerformanceMetrics = 4,
            EnableDiagnosticsMetrics = 8,
        }

        internal bool UseWorkerProcess => (SettingsFlags)DataObject.flags != 0 && ((SettingsFlags)DataObject.flags).HasFlag(SettingsFlags.UseWorkerProcess);

        internal bool SchedulerProcessLocally => (SettingsFlags)DataObject.flags != 0 && ((SettingsFlags)DataObject.flags).HasFlag(SettingsFlags.SchedulerProcessLocally);

        /// <summary>
        /// Inverted: metrics are on unless DisablePerformanceMetrics is set, so flags 0 enables
        /// them and flags 4 disables them.
        /// </summary>
        internal bool EnablePerformanceMetrics => !((SettingsFlags)DataObject.flags != 0 && ((SettingsFlags)DataObject.flags).HasFlag(SettingsFlags.DisablePerformanceMetrics));

        internal bool EnableDiagnosticsMetrics => (SettingsFlags)DataObject.flags != 0 && ((SettingsFlags)DataObject.flags).HasFlag(SettingsFlags.EnableDiagnosticsMetrics);

        /// <summary>
        /// Reading a stored 0 gives 5; setting 0 stores 0, which reads back as 5, while any other
        /// value, negative included, is returned unchanged.
        /// </summary>
        internal long FailureThreshold
        {
            get
            {
                if (DataObject.failurethreshold == 0)
                {
                    return DefaultFailureThreshold;
                }
                return DataObject.failurethreshold;
            }
            set
            {
                DataObject.failurethreshold = value;
            }
        }

        internal long DaysUntilReprocess
        {
            get
            {
                if (DataObject.daysuntilreprocess == 0)
                {
                    return DefaultDaysUntilReprocess;
                }
                return DataObject.daysuntilreprocess;
            }
            set
            {
                DataObject.daysuntilreprocess = value;
            }
        }

        internal long QueueResetTime
        {
            get
            {
                if (DataObject.queueresettime == 0)
                {
                    return DefaultQueueResetTime;
                }
                return DataObject.queueresettime;
            }
            set
            {
                DataObject.queueresettime = value;
            }
        }

        /// <summary>
        /// Same fallback rule: a stored 0 reads as 1000.
        /// </summary>
        internal long ItemsPerQueue
        {
            get
            {
                if (DataObject.itemsperqueue == 0)
                {
                    return DefaultItemsPerQueue;
                }
                return DataObject.itemsperqueue;
            }
            set
            {
                DataObject.itemsperqueue = value;
            }
        }
    }
}
