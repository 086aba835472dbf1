/*
 * Wraps an S3 analysis rule record: its number, name, age and stop thresholds, recurrence days,
 * analysis type and flags, and a disabled switch. Properties read or write the wrapped DataObject,
 * and Disabled maps the numeric column to a bool. Two computed properties test whether recurrence
 * and a stop threshold are in use.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class S3AnalysisRule : DataObjectWrapper<s3dgarule>
    {
        public S3AnalysisRule() : this(new s3dgarule()) { }

        public S3AnalysisRule(s3dgarule dataObject) : base(dataObject) { }

        public long RuleNum
        {
            get { return DataObject.s3dgarulenum; }
            set { DataObject.s3dgarulenum = value; }
        }

        public string Name
        {
            get { return DataObject.rulename; }
            set { DataObject.rulename = value; }
        }

        public long AgeThreshold
        {
            get { return DataObject.agethreshold; }
            set { DataObject.agethreshold = value; }
        }

        public long RecurrenceDays
        {
            get { return DataObject.recurrencedays; }
            set { DataObject.recurrencedays = value; }
        }

        public long StopThreshold
        {
            get { return DataObject.stopthreshold; }
            set { DataObject.stopthreshold = value; }
        }

        public bool Disabled
        {
            // Any nonzero stored value reads as disabled, so 2 and -1 both give true. A write
            // stores only 1 or 0, so a stored 2 becomes 1 after a round trip.
            get { return (DataObject.disabled != 0); }
            set { DataObject.disabled = value ? 1 : 0; }
        }

        public S3AnalysisType AnalysisType
        {
            get { return (S3AnalysisType)DataObject.analysistype; }
            set { DataObject.analysistype = (long)value; }
        }


        public long AnalysisFlags
        {
            get { return DataObject.analysisflags; }
            set { DataObject.analysisflags = value; }
        }

        public bool HasRecurrenceDays
        {
            // This is computed, not stored, and only values above zero count; zero or -1 both give
            // false.
            get { return RecurrenceDays > 0; }
        }

        public bool HasStopThreshold
        {
            // Works the same way as HasRecurrenceDays: a StopThreshold of 0 or below means no stop
            // threshold.
            get { return StopThreshold > 0; }
        }
    }

}
