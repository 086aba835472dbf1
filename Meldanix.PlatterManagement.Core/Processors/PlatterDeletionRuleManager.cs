/*
 * Builds automatic deletion jobs from per-disk-group, per-copy deletion rules, and folds the
 * manual delete queue into those jobs. GenerateJobsFromRules drops disk groups that carry more
 * than one rule number and skips copies with a finite volume limit. It picks candidate platters
 * with GetActivePlattersForRule and inserts a job for each candidate that has no job on the same
 * copy and leaves more than one active copy unscheduled. Candidate selection first fits the rule's
 * logical platter range to the disk group, then applies either the closed-day or the closed-volume
 * threshold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.Processors
{
    internal class PlatterDeletionRuleManager
    {
        private IPMSessionContext _context;
        private IAutoDeletionDataAccess _adda;
        private IDiskgroupDataAccess _dgda;

        internal PlatterDeletionRuleManager( IPMSessionContext context )
        {
            _context = context;
            _adda = _context.Factory.GetAutoDeletionDataAccess();
            _dgda = _context.Factory.GetDiskgroupDataAccess();
        }

        internal void GenerateJobsFromRules()
        {
            var adrcList = _adda.GetRulesByDiskGroupCopy();

            if( !adrcList.Any() )
            {
                _context.Logger.FileTab.Write( "No rules to evaluate" );
                return;
            }

            // Collects disk groups whose rows carry two or more distinct rule numbers. Several
            // rows sharing one rule number, such as one per copy, do not count as a conflict.
            var badDiskGroups = adrcList.GroupBy( adrc => adrc.DiskGroup )
                .Select( ruleGroupedByDGnum => new Tuple<long, long>(
                    ruleGroupedByDGnum.Key,
                    ruleGroupedByDGnum.Select( adrc => adrc.RuleNumber ).Distinct().LongCount() ) )
                .Where( badRule => badRule.Item2 > 1 )
                .Select( badRule => badRule.Item1 );

            foreach( long diskGroup in badDiskGroups )
            {
                _context.Logger.FileTab.Write( $"Disk Group: {diskGroup} has more than one rule associated with it. Not creating any deletion jobs that target platters on it." );
            }

            // Every row for a conflicting disk group is removed, so no copy on that disk group
            // gets jobs in this pass.
            adrcList.RemoveAll( adrc => badDiskGroups.Contains( adrc.DiskGroup ) );

            if( !adrcList.Any() )
            {
                _context.Logger.FileTab.Write( "No rules to evaluate" );
                return;
            }

            _context.Logger.FileTab.Write( "Evaluating rules" );

            foreach( var rule in adrcList )
            {
                // Only copies whose template has no volume limit are evaluated. A template that
                // cannot be retrieved also lands here, because VolumeLimitIsInfinite returns false
                // for it.
                if( !VolumeLimitIsInfinite( rule ) )
                {
                    _context.Logger.FileTab.Write( $"{rule.RuleName} ({rule.RuleNumber}) will not be evaluated for Disk Group: {rule.DiskGroup} Copy: {rule.PhysicalPlatter} : finite volume limit set" );
                    continue;
                }

                foreach( var platter in GetActivePlattersForRule( rule ) )
                {
                    // Platters with a pending encryption migration job get no deletion job.
                    if( _adda.VolumeHasPendingEncryptionMigrationJob( platter ) )
                    {
                        continue;
                    }

                    // The flag turns false when an existing job for this logical platter already
                    // targets the rule's copy, and the platter is then skipped. The loop stops at
                    // that match, so copiesWithJobs is complete only on the path that continues.
                    bool hasJobForCopy = true;
                    var copiesWithJobs = new HashSet<long>();
                    foreach( var existingJob in _adda.GetAutoDeletionJobsForLogicalPlatter( platter.DiskgroupId, platter.LogicalPlatterId ) )
                    {
                        copiesWithJobs.Add( existingJob.PhysicalPlatter );
                        if( rule.PhysicalPlatter == existingJob.PhysicalPlatter )
                        {
                            hasJobForCopy = false;
                            break;
                        }
                    }

                    if( !hasJobForCopy )
                    {
                        continue;
                    }

                    // Only active copies that already have jobs reduce the count. For example,
                    // three active copies with one scheduled leave 2, so a job is created and one
                    // unscheduled copy remains. Two active copies with one scheduled leave 1, and
                    // the platter is skipped.
                    var availableCopies = _adda.GetActivePhysicalPlatters( platter.DiskgroupId, platter.LogicalPlatterId );
                    long remainingCopyCount = availableCopies.Count;

                    foreach( var copy in availableCopies )
                    {
                        if( copiesWithJobs.Contains( copy.ID ) )
                        {
                            --remainingCopyCount;
                        }
                    }

                    if( remainingCopyCount <= 1 )
                    {
                        // We don't allow deleting the only unscheduled copy of a volume.
                        continue;
                    }

                    var job = new AutoDeletionJob( rule, platter );

                    _adda.InsertAutoDeletionJob( job );

                    _context.Logger.FileTab.Write( $"{rule.RuleName} ({rule.RuleNumber}): Job created for platter [{job.DiskGroup}:{job.LogicalPlatter}:{job.PhysicalPlatter}]" );
                }
            }

            _context.Logger.FileTab.Write( $"Finished evaluating rules" );
        }

        internal List<PhysicalPlatter> GetActivePlattersForRule( AutoDeletionRuleConfiguration rule )
        {
            var platters = new List<PhysicalPlatter>();
            // A None rule type or a disk group that cannot be loaded is logged as an error and
            // yields an empty list. Any type other than the two threshold types yields an empty
            // list without a log.
            if( rule.RuleType == AutoDeletionRuleType.None )
            {
                _context.Logger.LogError( $"{rule.RuleName} ({rule.RuleNumber}): Invalid rule type ({rule.RuleType})" );
                return platters;
            }

            Diskgroup dg = _dgda.GetDiskgroup( rule.DiskGroup );

            if( dg == null )
            {
                _context.Logger.LogError( $"{rule.RuleName} ({rule.RuleNumber}): Failed to retrieve Disk Group: {rule.DiskGroup}" );
                return platters;
            }

            var lpSelection = ValidateRuleRangeSelection( rule, dg );

            if( lpSelection == null )
            {
                return platters;
            }

            if( rule.RuleType == AutoDeletionRuleType.ClosedDayThreshold )
            {
                platters = ClosedDayThresholdResult( rule, lpSelection, dg );
            }

            if( rule.RuleType == AutoDeletionRuleType.ClosedVolumeThreshold )
            {
                platters = ClosedVolumeThresholdResult( rule, lpSelection, dg );
            }

            return platters;
        }

        internal LogicalPlatterSelection ValidateRuleRangeSelection( AutoDeletionRuleConfiguration rule, Diskgroup dg )
        {
            var sel = new LogicalPlatterSelection( rule.LogicalPlatterStart, rule.LogicalPlatterEnd );
            if( sel.Start <= 0 || sel.End < 0 )
            {
                _context.Logger.LogError( $"{rule.RuleName} ({rule.RuleNumber}): Invalid volume range for Disk Group {rule.DiskGroup} Copy: {rule.PhysicalPlatter}. Start: {rule.LogicalPlatterStart} End: {rule.LogicalPlatterEnd}" );
                return null;
            }

            // An End of 0 means up to the last usable platter, and the cap is LastLogicalPlatter
            // minus one. For example, with LastLogicalPlatter 50 and Start 10, an End of 0 or 80
            // both give 49, while a Start of 60 yields null without an error log.
            sel.End = sel.End == 0 ? dg.LastLogicalPlatter - 1 : Math.Min( sel.End, dg.LastLogicalPlatter - 1 );
            if( sel.Start > sel.End )
            {
                return null;
            }

            return sel;
        }

        internal List<PhysicalPlatter> ClosedDayThresholdResult( AutoDeletionRuleConfiguration rule, LogicalPlatterSelection lpSelection, Diskgroup dg )
        {
            if( rule.ClosedDayThreshold <= 0 )
            {
                return new List<PhysicalPlatter>();
            }

            // Uses local time, and a threshold of zero or less selects nothing. A threshold of 30
            // asks for platters on the rule's copy in the range that were closable before the
            // moment 30 days ago.
            DateTime oldestCloseTimeToConsider = DateTime.Now - TimeSpan.FromDays( rule.ClosedDayThreshold );

            return _adda.GetClosablePlattersBeforeDate( rule.DiskGroup, lpSelection.Start, lpSelection.End, rule.PhysicalPlatter, oldestCloseTimeToConsider );
        }

        internal List<PhysicalPlatter> ClosedVolumeThresholdResult( AutoDeletionRuleConfiguration rule, LogicalPlatterSelection lpSelection, Diskgroup dg )
        {
            if( rule.ClosedVolumeThreshold <= 0 )
            {
                return new List<PhysicalPlatter>();
            }

            // The query ignores lpSelection.End and runs to the disk group's last usable platter,
            // so platters above End can count toward the threshold.
            var platters = _adda.GetActivePhysicalPlattersInRange( rule.DiskGroup, lpSelection.Start, dg.LastLogicalPlatter - 1, rule.PhysicalPlatter );

            int referencedVolumeCount = 0;

            int cutoffIndex = -1;
            // Walks the platters in returned order, counting those that files reference. Once the
            // count reaches ClosedVolumeThreshold, the cut falls just after that platter. For
            // example, threshold 2 with referenced flags yes, no, yes, no, no gives cutoffIndex 3
            // and returns the last two platters.
            for( int idx = 0; idx < platters.Count; ++idx )
            {

                if( _adda.FilesReferencingPlatter( platters[idx] ) )
                {
                    ++referencedVolumeCount;
                    if( referencedVolumeCount >= rule.ClosedVolumeThreshold )
                    {
                        cutoffIndex = idx + 1;
                        break;
                    }
                }
            }

            // There is no cut when fewer platters are referenced than the threshold, and a cut at
            // the end of the list leaves nothing. Both cases yield an empty list.
            if( cutoffIndex < 0 || cutoffIndex >= platters.Count )
            {
                return new List<PhysicalPlatter>();
            }

            // SkipWhile drops only the leading run of platters whose logical ID is above End. A
            // platter above End that follows a lower one is kept.
            return platters.Skip( cutoffIndex ).SkipWhile( p => p.LogicalPlatterId > lpSelection.End ).ToList();
        }

        internal bool VolumeLimitIsInfinite( AutoDeletionRuleConfiguration rule )
        {
            var template = _dgda.GetPhysicalPlatterTmplForPhysicalPlatter( rule.DiskGroup, rule.PhysicalPlatter );
            if( template == null )
            {
                _context.Logger.LogError( $"{rule.RuleName} ({rule.RuleNumber}): Failed to retrieve physical platter template for Disk Group: {rule.DiskGroup} Copy: {rule.PhysicalPlatter}" );
                return false;
            }

            // A template MaxLogicalPlatter of 0 is read as no volume limit.
            return template.MaxLogicalPlatter == 0;
        }

        internal void MigrateDeleteQueueToAutoDeletion()
        {
            // This code creates a job if there is none and removes the platter from the platter deletion queue.
            var queue = _adda.GetPhysicalPlattersOnDeleteQueue();
            // When a job already exists, only the queue entry is removed here. Otherwise, creation
            // is handed to CreateDeletionJobForPlatterOnDeleteQueue, and a failure is logged
            // before the loop moves on.
            foreach( var platter in queue )
            {
                if( _adda.AutoDeletionJobExistsForPhysicalPlatter( platter ) )
                {
                    _adda.RemovePlatterFromDeleteQueue( platter.DiskgroupId, platter.LogicalPlatterId, platter.ID );
                    _context.Logger.FileTab.Write( $"Job already exists for platter [{platter.DiskgroupId}:{platter.LogicalPlatterId}:{platter.ID}] from delete queue" );
                }
                else
                {
                    if( _adda.CreateDeletionJobForPlatterOnDeleteQueue( platter ) )
                    {
                        _context.Logger.FileTab.Write( $"Job created for platter [{platter.DiskgroupId}:{platter.LogicalPlatterId}:{platter.ID}] from delete queue" );
                    }
                    else
                    {
                        _context.Logger.LogError( $"Failed to create job for platter [{platter.DiskgroupId}:{platter.LogicalPlatterId}:{platter.ID}] from delete queue" );
                    }
                }
            }
        }

        /// <summary>
        /// Holds the range of logical platter IDs a rule covers. ValidateRuleRangeSelection
        /// rewrites End against the disk group before the threshold queries use it.
        /// </summary>
        internal class LogicalPlatterSelection
        {
            internal long Start { get; set; }
            internal long End { get; set; }

            internal LogicalPlatterSelection( long start, long end )
            {
                Start = start;
                End = end;
            }
        }
    }
}
