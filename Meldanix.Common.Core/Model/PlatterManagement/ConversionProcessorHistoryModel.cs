/*
 * Reads and writes one conversion processor run through ModelBase, with each value under its
 * property's name. A run holds how many documents it handled and how many errors it hit. It also
 * holds the task that ran it, when it was logged, its CrawlerLogStatus and how long it took.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement
{
    /// <summary>
    /// One run of the conversion processor as its tpcfprocessorlog row records it.
    /// </summary>
    public class ConversionProcessorHistoryModel : ModelBase
    {
        public ConversionProcessorHistoryModel()
        {
        }
        /// <summary>
        /// Loads the stored values from an element through ModelBase.
        /// </summary>
        public ConversionProcessorHistoryModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public long DocumentsProcessed
        {
            get { return GetValue<long>("DocumentsProcessed"); }
            set { SetValue("DocumentsProcessed", value); }
        }
        public long NumberOfErrors
        {
            get { return GetValue<long>("NumberOfErrors"); }
            set { SetValue("NumberOfErrors", value); }
        }
        public long TaskID
        {
            get { return GetValue<long>("TaskID"); }
            set { SetValue("TaskID", value); }
        }
        public DateTime LogDate
        {
            get { return GetValue<DateTime>("LogDate"); }
            set { SetValue("LogDate", value); }
        }
        public CrawlerLogStatus Status
        {
            get { return GetValue<CrawlerLogStatus>("Status"); }
            set { SetValue("Status", value); }
        }
        /// <summary>
        /// A plain long count of milliseconds rather than a TimeSpan, so a run of 90 seconds is
        /// stored as 90000.
        /// </summary>
        public long Milliseconds
        {
            get { return GetValue<long>("Milliseconds"); }
            set { SetValue("Milliseconds", value); }
        }
    }
}
