/*
 * Wraps an analysisrule record: a named rule with closed-volume, start and end thresholds, a
 * recurrence in days, the analysis type, flags and checksum type to use, a rule type and a
 * disabled flag. Each property reads and writes the record directly, enums as long and Disabled as
 * 1 or 0. AnalysisJob's rule constructor copies only the number, type, flags and checksum type
 * from here, and AnalysisRuleXDG rows refer to a rule by AnalysisRuleNum.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using System;
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
	public class AnalysisRule : DataObjectWrapper<analysisrule>
	{
		public long AnalysisRuleNum
		{
			get
			{
				return DataObject.analysisrulenum;
			}

			set
			{
				DataObject.analysisrulenum = value;
			}
		}

		public string RuleName
		{
			get
			{
				return DataObject.rulename;
			}

			set
			{
				DataObject.rulename = value;
			}
		}

		public long ClosedVolumeThreshold
		{
			get
			{
				return DataObject.closedvolumethreshold;
			}

			set
			{
				DataObject.closedvolumethreshold = value;
			}
		}

		public long StartThreshold
		{
			get
			{
				return DataObject.startthreshold;
			}

			set
			{
				DataObject.startthreshold = value;
			}
		}

		public long EndThreshold
		{
			get
			{
				return DataObject.endthreshold;
			}

			set
			{
				DataObject.endthreshold = value;
			}
		}

		public long RecurrenceDays
		{
			get
			{
				return DataObject.recurrencedays;
			}

			set
			{
				DataObject.recurrencedays = value;
			}
		}

		public AnalysisType AnalysisType
		{
			get
			{
				return (AnalysisType)DataObject.analysistype;
			}

			set
			{
				DataObject.analysistype = Convert.ToInt64(value);
			}
		}

		public AnalysisFlags AnalysisFlags
		{
			get
			{
				return (AnalysisFlags)DataObject.analysisflags;
			}

			set
			{
				DataObject.analysisflags = Convert.ToInt64(value);
			}
		}

		public AnalysisChecksumType AnalysisChecksumType
		{
			get
			{
				return (AnalysisChecksumType)DataObject.analysischecksumtype;
			}

			set
			{
				DataObject.analysischecksumtype = Convert.ToInt64(value);
			}
		}

		public AnalysisRuleType RuleType
		{
            get
            {
                return (AnalysisRuleType)DataObject.ruletype;
            }

            set
            {
                DataObject.ruletype = Convert.ToInt64(value);
            }
		}

        public bool Disabled
        {
            get
            {
                // Any non-zero stored value reads as disabled.
                return DataObject.disabled != 0;
            }

            set
            {
                DataObject.disabled = value ? 1 : 0;
            }
        }

        public AnalysisRule(analysisrule rule)
			: base(rule)
		{ }

		/// <summary>
		/// Chains to the wrapping constructor with a fresh record, so DataObject is set before any
		/// property is touched.
		/// </summary>
		public AnalysisRule()
            : this(new analysisrule())
		{ }
	}
}
