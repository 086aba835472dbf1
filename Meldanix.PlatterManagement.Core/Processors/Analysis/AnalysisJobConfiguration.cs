/*
 * Bundles the settings of one analysis run, built from an analysis job, an auto-deletion job or
 * standalone analysis settings. Every public constructor funnels through one private constructor,
 * which also loads the disk group record. IsValid then checks that the record was found and that
 * the enum values are defined.
 */
using System;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
    internal class AnalysisJobConfiguration
    {
        private AnalysisJobConfiguration(IPMSessionContext context, long diskGroupNum, long logicalPlatterNum, long physicalPlatterNum, long compareCopy, AnalysisType analysisType, AnalysisFlags flags, AnalysisChecksumType checksumType, AnalysisSource sourceType, long sourceNum)
        {
            // The disk group is looked up before anything else is stored. A null result is not
            // rejected here, but it makes IsValid false.
            DiskGroup = context.Factory.GetDiskgroupDataAccess().GetDiskgroup(diskGroupNum);
            DiskGroupNum = diskGroupNum;
            LogicalPlatterNum = logicalPlatterNum;
            PhysicalPlatterNum = physicalPlatterNum;
            CompareCopy = compareCopy;
            AnalysisType = analysisType;
            Flags = flags;
            ChecksumType = checksumType;
            SourceType = sourceType;
            SourceNum = sourceNum;
        }

        internal AnalysisJobConfiguration(IPMSessionContext context, AnalysisJob job) : this(context, job.DiskGroupNum, job.LogicalPlatterNum, job.PhysicalPlatterNum, job.CompareCopy, job.AnalysisType, job.AnalysisFlags, job.AnalysisChecksumType, job.SourceType, job.SourceNum)
        {
            // Only this constructor sets AnalysisJob, so the property stays null for auto-deletion
            // and settings-based configurations.
            this.AnalysisJob = job;
        }

        //used for autodeletion
        internal AnalysisJobConfiguration(IPMSessionContext context, AutoDeletionJob job) : this(context, job.DiskGroup, job.LogicalPlatter, 0, 0, AnalysisType.NONE, 0, AnalysisChecksumType.NONE, AnalysisSource.AUTODELETION, 0) { }

        // Used for Old Style Analysis track.
        internal AnalysisJobConfiguration(IPMSessionContext context, AnalysisSettings settings, AnalysisSource sourceType, long sourceNum) : this(context, settings.DiskGroup, settings.Volume, settings.AnalyzeCopy, settings.AgainstCopy, settings.AnalysisType, settings.Flags, settings.ChecksumType, sourceType, sourceNum) { }

        internal Diskgroup DiskGroup { get; private set; }
        internal long DiskGroupNum { get; private set; }
        internal long LogicalPlatterNum { get; private set; }
        internal long PhysicalPlatterNum { get; private set; }
        internal long CompareCopy { get; private set; }
        /// <summary>
        /// Unlike the other properties, AnalysisType can be changed after construction, and every
        /// holder of this instance sees the change.
        /// </summary>
        internal AnalysisType AnalysisType { get; set; }
        internal AnalysisFlags Flags { get; private set; }
        internal AnalysisChecksumType ChecksumType { get; private set; }
        internal AnalysisSource SourceType { get; private set; }
        internal long SourceNum { get; private set; }
        internal AnalysisJob AnalysisJob { get; private set; }

        internal bool IsValid
        {
            get
            {
                // A zero Flags value passes without a lookup. Any other Flags value, and each of
                // the other enum properties, must be a value that Enum.IsDefined accepts for its
                // type.
                return DiskGroup != null && Enum.IsDefined(typeof(AnalysisType), AnalysisType) && ((int)Flags == 0 || Enum.IsDefined(typeof(AnalysisFlags), Flags)) && Enum.IsDefined(typeof(AnalysisChecksumType), ChecksumType);
            }
        }
    }
}
