/*
 * Wraps an analysisjob record describing a queued analysis: the disk group, logical and physical
 * platter to check, the copy to compare against, the analysis settings, queueing and retry state,
 * and where the job came from. Properties pass straight through to the record, with enums stored
 * as long and bools as 1 or 0. A job can wrap an existing record or be built from an AnalysisRule,
 * and AnalysisHistory later copies its target, settings and source into a history row.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using FenteLor;
using System;

namespace Meldanix.PlatterManagement.DataObjects
{
	public class AnalysisJob : DataObjectWrapper<analysisjob>
	{
		public long AnalysisJobNum
		{
			get
			{
				return DataObject.analysisjobnum;
			}

			set
			{
				DataObject.analysisjobnum = value;
			}
		}

		public long DiskGroupNum
		{
			get
			{
				return DataObject.diskgroupnum;
			}

			set
			{
				DataObject.diskgroupnum = value;
			}
		}

		public long LogicalPlatterNum
		{
			get
			{
				return DataObject.logicalplatternum;
			}

			set
			{
				DataObject.logicalplatternum = value;
			}
		}

		/// 0 indicates any copy can be analyzed
		public long PhysicalPlatterNum
		{
			get
			{
				return DataObject.physicalplatternum;
			}

			set
			{
				DataObject.physicalplatternum = value;
			}
		}

		/// 0 indicates no copy to compare
		public long CompareCopy
		{
			get
			{
				return DataObject.comparecopy;
			}

			set
			{
				DataObject.comparecopy = value;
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

		public DateTime TimeQueued
		{
			get
			{
				return DataObject.timequeued;
			}

			set
			{
				DataObject.timequeued = value;
			}
		}

		public DateTime LastAttempt
		{
			get
			{
				return DataObject.lastattempt;
			}

			set
			{
				DataObject.lastattempt = value;
			}
		}

		public AnalysisAbortReason LastAbortReason
		{
			get
			{
				// Cast with no range check, so an unnamed stored number comes back unchanged.
				return (AnalysisAbortReason)DataObject.lastabortreason;
			}

			set
			{
				DataObject.lastabortreason = Convert.ToInt64(value);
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

		public AnalysisSource SourceType
		{
			get
			{
				return (AnalysisSource)DataObject.sourcetype;
			}

			set
			{
				DataObject.sourcetype = Convert.ToInt64(value);
			}
		}

		public long SourceNum
		{
			get
			{
				return DataObject.sourcenum;
			}

			set
			{
				DataObject.sourcenum = value;
			}
		}

		public AnalysisJob()
			: base(new analysisjob())
		{

		}

		public AnalysisJob(analysisjob job)
			: base(job)
		{

		}

		/// <summary>
		/// Makes a job from a rule for one logical platter: both copy numbers are fixed at 0, the
		/// rule's type, flags and checksum type are copied, and SourceType Rule with the rule's
		/// number records the origin. AnalysisJobNum, TimeQueued, LastAttempt, LastAbortReason and
		/// Disabled keep whatever the new record holds, and the rule's thresholds and recurrence
		/// are not copied. rule must not be null.
		/// </summary>
		public AnalysisJob(AnalysisRule rule, long diskGroupNum, long logicalPlatterNum)
			: this()
		{
			this.DiskGroupNum = diskGroupNum;
			this.LogicalPlatterNum = logicalPlatterNum;
			this.PhysicalPlatterNum = 0;
			this.CompareCopy = 0;
			this.AnalysisType = rule.AnalysisType;
			this.AnalysisFlags = rule.AnalysisFlags;
			this.AnalysisChecksumType = rule.AnalysisChecksumType;
			this.SourceType = AnalysisSource.Rule;
			this.SourceNum = rule.AnalysisRuleNum;
		}
	}
}
