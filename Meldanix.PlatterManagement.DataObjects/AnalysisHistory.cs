/*
 * Records one finished analysis as an analysishist record, exposing its columns as typed
 * properties that read and write straight through DataObject. Enum-typed properties are stored as
 * long values and bools as 1 or 0, so the record itself holds only numbers and dates. Besides
 * wrapping an existing record, the class can build a fresh one in two ways: from fifteen explicit
 * values, or from an AnalysisJob plus the outcome of the run, in which case the target copy,
 * analysis settings and source come from the job. ReportNum is not set by any constructor here.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using FenteLor;
using System;

namespace Meldanix.PlatterManagement.DataObjects
{
	public class AnalysisHistory : DataObjectWrapper<analysishist>
	{
		public long AnalysisHistoryNum
		{
			get
			{
				return DataObject.analysishistnum;
			}

			set
			{
				DataObject.analysishistnum = value;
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
				// The cast does no range check, so a stored number with no named AnalysisType
				// member comes back as that raw number; the same holds for every enum getter in
				// this class.
				return (AnalysisType)DataObject.analysistype;
			}

            set
            {
                // Convert.ToInt64 turns the enum into its underlying numeric value, which is what
                // the getter's cast reverses.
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

		public DateTime AnalyzedOn
		{
			get
			{
				return DataObject.analyzedon;
			}

			set
			{
				DataObject.analyzedon = value;
			}
		}

		public AnalysisResult Result
		{
			get
			{
				return (AnalysisResult)DataObject.analysisresult;
			}

            set
            {
                DataObject.analysisresult = Convert.ToInt64(value);
            }
		}

		public bool PerformedRepairs
		{
			get
			{
				// Any non-zero stored value reads as true, while the setter only ever writes 1 or
				// 0.
				return DataObject.performedrepairs != 0;
			}

			set
			{
				DataObject.performedrepairs = value ? 1 : 0;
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

		public long ElapsedSeconds
		{
			get
			{
				return DataObject.elapsedseconds;
			}

			set
			{
				DataObject.elapsedseconds = value;
			}
		}

		public long FilesOnVolume
		{
			get
			{
				return DataObject.filesonvolume;
			}

			set
			{
				DataObject.filesonvolume = value;
			}
		}

		public long FilesAnalyzed
		{
			get
			{
				return DataObject.filesanalyzed;
			}

			set
			{
				DataObject.filesanalyzed = value;
			}
		}

		public long ReportNum
		{
			get
			{
				return DataObject.reportnum;
			}

			set
			{
				DataObject.reportnum = value;
			}
		}

		public AnalysisHistory()
            : base(new analysishist())
		{
		}

		public AnalysisHistory(analysishist hist)
			: base(hist)
		{
		}

		/// <summary>
		/// Fills a new record from explicit values; the chain to the parameterless constructor
		/// creates the empty analysishist first, since every setter below writes into DataObject.
		/// </summary>
		public AnalysisHistory(long diskGroupNum, long logicalPlatterNum, long physicalPlatterNum, long comparecopy,
            AnalysisType type, AnalysisFlags flags, AnalysisChecksumType checksumType,
            DateTime analyzedOn, AnalysisResult result, bool performedRepairs, AnalysisSource sourceType, long sourceNum,
            long elapsedSeconds, long filesOnVolume, long filesAnalyzed)
			: this()
		{
			// The record number starts at 0; neither building constructor takes it from its
			// arguments.
			this.AnalysisHistoryNum = 0;
			this.DiskGroupNum = diskGroupNum;
			this.LogicalPlatterNum = logicalPlatterNum;
			this.PhysicalPlatterNum = physicalPlatterNum;
			this.CompareCopy = comparecopy;
			this.AnalysisType = type;
			this.AnalysisFlags = flags;
			this.AnalysisChecksumType = checksumType;
			this.AnalyzedOn = analyzedOn;
			this.Result = result;
			this.PerformedRepairs = performedRepairs;
			this.SourceType = sourceType;
			this.SourceNum = sourceNum;
			this.ElapsedSeconds = elapsedSeconds;
			this.FilesOnVolume = filesOnVolume;
			this.FilesAnalyzed = filesAnalyzed;
		}

        /// <summary>
        /// Copies the job's disk group, platters, compare copy, type, flags, checksum type,
        /// SourceType and SourceNum, so the history row keeps the same origin the job was queued
        /// with. job must not be null, or its first read throws NullReferenceException.
        /// </summary>
        public AnalysisHistory(AnalysisJob job, DateTime analyzedOn, AnalysisResult result, bool performedRepairs,
            long elapsedSeconds, long filesOnVolume, long filesAnalyzed)
			: this()
        {
			this.AnalysisHistoryNum = 0;
			this.DiskGroupNum = job.DiskGroupNum;
			this.LogicalPlatterNum = job.LogicalPlatterNum;
			this.PhysicalPlatterNum = job.PhysicalPlatterNum;
			this.CompareCopy = job.CompareCopy;
			this.AnalysisType = job.AnalysisType;
			this.AnalysisFlags = job.AnalysisFlags;
			this.AnalysisChecksumType = job.AnalysisChecksumType;
			// Time, result, repairs and the counts come from the run's arguments; the job's
			// TimeQueued, LastAttempt, LastAbortReason and Disabled are not carried over.
			this.AnalyzedOn = analyzedOn;
			this.Result = result;
			this.PerformedRepairs = performedRepairs;
			this.SourceType = job.SourceType;
			this.SourceNum = job.SourceNum;
			this.ElapsedSeconds = elapsedSeconds;
			this.FilesOnVolume = filesOnVolume;
			this.FilesAnalyzed = filesAnalyzed;
		}
	}
}
