/*
 * Reads and writes the auto-deletion tables (jobs, job history, task settings and rules) and the
 * physical platter, item page and encryption migration tables through one DatabaseContext. Each
 * query is built once as a static object, and the arguments a method passes fill that query's
 * Value placeholders in the order they appear. Job state changes only through guarded updates that
 * also require DISABLED = 0: Pending can become Accepted, Held or Denied; Held can become
 * Accepted, Denied or Pending; Accepted can become Held; and Denied can return to Pending. Queued
 * platters are turned into jobs by CreateDeletionJobForPlatterOnDeleteQueue, and finished jobs are
 * moved to history by UpdateAutoDeletionJobAndHistory. Both run their two steps inside a
 * transaction that is committed only when every step succeeds. The detailed job and history
 * readers are iterators, so they run their query only when the caller enumerates them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.PlatterManagement;
using Meldanix.Data;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using Meldanix.PlatterManagement.DataAccess.Extensions;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;
using Schema = FenteLor;
using Logicalplatter = FenteLor.logicalplatter;
using AutoDelJob = FenteLor.autodeljob;
using AutoDelJobHistory = FenteLor.autodeljobhistory;
using AutoDelTask = FenteLor.autodeltask;
using AutoDelRule = FenteLor.autodelrule;
using AutoDelRuleXDG = FenteLor.autodelrulexdg;
using UserAccount = FenteLor.useraccount;
using ItemDataPage = FenteLor.itemdatapage;
using DGEncrMigrationJob = FenteLor.dgencrmigrationjob;

namespace Meldanix.PlatterManagement.DataAccess
{
  /// <summary>
  /// Provides a data access implementation for the AutoDeletion auto deletion subsystem for ADAM.
  /// </summary>
  [ExcludeFromCodeCoverage]
  public class AutoDeletionDataAccess : IAutoDeletionDataAccess
  {
    #region AutoDeletion Job methods

    /// <summary>
    /// The one context that every query, insert and transaction in this class goes through. In the
    /// shown code it is assigned only in the constructor, so the transactions begun in
    /// UpdateAutoDeletionJobAndHistory and CreateDeletionJobForPlatterOnDeleteQueue are opened on
    /// the same context that the calls inside their using blocks use.
    /// </summary>
    private DatabaseContext _dbContext;

    /// <summary>
    /// Selects the autodeltask row whose SCHEDTASKNUM equals the single parameter.
    /// GetAutoDeletionTaskConfiguration reads it, and SetAutoDeletionTaskConfiguration relies on
    /// that read to choose between inserting a new row and updating the existing one.
    /// </summary>
    private static readonly IQuery _getAutoDelTaskConfigurationByIdQuery =
      Select.From<Schema.autodeltask>()
            .Where.Column( AutoDelTask.Columns.SCHEDTASKNUM )
            .Equals.Value
            .EndQuery;

    /// <summary>
    /// Deletes the autodeltask row for one SCHEDTASKNUM. DeleteAutoDeletionTaskConfiguration treats
    /// an affected-row count of zero as nothing deleted and returns false.
    /// </summary>
    private static readonly IModifierQuery<AutoDelTask> _deleteAutoDelTaskConfigurationByIdQuery = Delete
                                                                                                     <
                                                                                                       Schema.
                                                                                                         autodeltask>
                                                                                                     .Where.Column(
                                                                                                       AutoDelTask
                                                                                                        .Columns
                                                                                                        .SCHEDTASKNUM )
                                                                                                     .Equals.Value
                                                                                                     .EndQuery;

    /// <summary>
    /// Overwrites PARALLELISM and FLAGS on an existing task row, with parameters bound as
    /// parallelism, flags, then task number; SetAutoDeletionTaskConfiguration passes its arguments
    /// in exactly that order. When the task has no row yet, the statement changes nothing, which is
    /// why that method inserts a row instead in that case.
    /// </summary>
    private static readonly IModifierQuery<AutoDelTask> _updateAutoDelTaskConfigurationByIdQuery = Update
                                                                                                    <Schema.autodeltask
                                                                                                    >
                                                                                                    .Set
                                                                                                    .Column( AutoDelTask
                                                                                                              .Columns
                                                                                                              .PARALLELISM )
                                                                                                    .Equals.Value
                                                                                                    .Column( AutoDelTask
                                                                                                              .Columns
                                                                                                              .FLAGS )
                                                                                                    .Equals.Value
                                                                                                    .Where.Column(
                                                                                                      AutoDelTask
                                                                                                       .Columns
                                                                                                       .SCHEDTASKNUM )
                                                                                                    .Equals.Value
                                                                                                    .EndQuery;

    /// <summary>
    /// Marks one physical platter, keyed by disk group, logical platter and physical platter
    /// number, as deleted, and clears its backup-queue, delete-queue and created flags in the same
    /// statement. Because PLATTERCREATED becomes 0, the platter stops matching the PLATTERCREATED =
    /// 1 filters in the active-platter, delete-queue and infinite-platter queries.
    /// GetClosablePlattersBeforeDate also drops it in its in-memory filter.
    /// </summary>
    private static readonly IModifierQuery<physicalplatter>
      _updatePhysicalPlatterMarkAsDeleted = Update<Schema.physicalplatter>
                                           .Set
                                           .Column( physicalplatter.Columns.PLATTERDELETED )
                                           .Equals
                                           .ConstantValue( 1 )
                                           .Column( physicalplatter.Columns.ONBACKUPQUEUE )
                                           .Equals
                                           .ConstantValue( 0 )
                                           .Column( physicalplatter.Columns.ONDELETEQUEUE )
                                           .Equals
                                           .ConstantValue( 0 )
                                           .Column( physicalplatter.Columns.PLATTERCREATED )
                                           .Equals
                                           .ConstantValue( 0 )
                                           .Where.Column( physicalplatter.Columns.DISKGROUPNUM )
                                           .Equals.Value
                                           .And.Column( physicalplatter.Columns.LOGICALPLATTERNUM )
                                           .Equals.Value
                                           .And.Column( physicalplatter.Columns.PHYSICALPLATTERNUM )
                                           .Equals.Value
                                           .EndQuery;

    /// <summary>
    /// Clears only ONDELETEQUEUE for the platter with the three given key numbers and leaves the
    /// created and deleted flags alone. CreateDeletionJobForPlatterOnDeleteQueue runs it through
    /// RemovePlatterFromDeleteQueue after inserting the job, so that once committed, the platter no
    /// longer matches _getPhysicalPlattersOnDeleteQueue, which requires ONDELETEQUEUE = 1.
    /// </summary>
    private static readonly IModifierQuery<physicalplatter>
      _removePhysicalPlatterFromDeleteQueue = Update<Schema.physicalplatter>
                                             .Set
                                             .Column( physicalplatter.Columns.ONDELETEQUEUE )
                                             .Equals
                                             .ConstantValue( 0 )
                                             .Where.Column( physicalplatter.Columns.DISKGROUPNUM )
                                             .Equals.Value
                                             .And.Column( physicalplatter.Columns.LOGICALPLATTERNUM )
                                             .Equals.Value
                                             .And.Column( physicalplatter.Columns.PHYSICALPLATTERNUM )
                                             .Equals.Value
                                             .EndQuery;

    /// <summary>
    /// Returns the job with the given number only while it is enabled (DISABLED = 0) and in the
    /// Accepted state. This is the filter of _getRunnableAutoDeletionJobs narrowed to one job
    /// number, so a held, denied, pending or disabled job produces no row.
    /// </summary>
    private static IQuery _getValidAutoDelJobByJobNumber = Select.From<Schema.autodeljob>()
                                                                .Where.Column( AutoDelJob.Columns.AUTODELJOBNUM )
                                                                .Equals.Value
                                                                .And.Column( AutoDelJob.Columns.DISABLED )
                                                                .Equals
                                                                .ConstantValue( 0 )
                                                                .And.Column( AutoDelJob.Columns.JOBSTATE )
                                                                .Equals
                                                                .ConstantValue( AutoDeletionJobState.Accepted )
                                                                .EndQuery;

    /// <summary>
    /// Queries to get an AutoDeletionJob from the AutoDeletionJob table
    /// </summary>
    private static readonly IQuery _getAutoDeletionJob = Select
                                                          .From<Schema.autodeljob>()
                                                          .Where.Column( AutoDelJob.Columns.AUTODELJOBNUM )
                                                          .Equals.Value
                                                          .EndQuery;

    /// <summary>
    /// Queries to select the detailed AutoDeletionJob set from the AutoDeletionJob table
    /// </summary>
    private static readonly IQuery _getAllDetailedAutoDeletionJobs = Select
                                                                      .Columns( AutoDelJob.Columns.All,
                                                                        UserAccount.Columns.USERNAME,
                                                                        UserAccount.Columns.USERNUM,
                                                                        AutoDelRule.Columns.RULENAME,
                                                                        diskgroup.Columns.DISKGROUPNAME,
                                                                        diskgroup.Columns.DISKGROUPNUM )
                                                                      .From<autodeljob>()
                                                                      .LeftOuterJoin<UserAccount>()
                                                                        .On
                                                                        .Column( AutoDelJob.Columns.USERNUM )
                                                                        .Equals
                                                                        .Column( UserAccount.Columns.USERNUM )
                                                                      .LeftOuterJoin<AutoDelRule>()
                                                                        .On
                                                                        .Column( AutoDelJob.Columns.AUTODELRULENUM )
                                                                        .Equals
                                                                        .Column( AutoDelRule.Columns.AUTODELRULENUM )
                                                                      .InnerJoin<diskgroup>()
                                                                        .On
                                                                        .Column( AutoDelJob.Columns.DISKGROUPNUM )
                                                                        .Equals
                                                                        .Column( diskgroup.Columns.DISKGROUPNUM )
                                                                      .OrderDescendingBy
                                                                      .Column( AutoDelJob.Columns.AUTODELJOBNUM )
                                                                      .EndQuery;

    /// <summary>
    /// Queries to select the detailed AutoDeletionJob set from the AutoDeletionJob table given a specific logical platter range
    /// </summary>
    private static readonly IQuery _getAllDetailedAutoDeletionJobsForLP = Select
                                                                           .Columns( AutoDelJob.Columns.All,
                                                                             UserAccount.Columns.USERNAME,
                                                                             UserAccount.Columns.USERNUM,
                                                                             AutoDelRule.Columns.RULENAME,
                                                                             diskgroup.Columns.DISKGROUPNAME,
                                                                             diskgroup.Columns.DISKGROUPNUM )
                                                                           .From<autodeljob>()
                                                                           .LeftOuterJoin<UserAccount>()
                                                                             .On
                                                                             .Column( AutoDelJob.Columns.USERNUM )
                                                                             .Equals
                                                                             .Column( UserAccount.Columns.USERNUM )
                                                                           .LeftOuterJoin<AutoDelRule>()
                                                                             .On
                                                                             .Column(
                                                                               AutoDelJob.Columns.AUTODELRULENUM )
                                                                             .Equals
                                                                             .Column( AutoDelRule.Columns
                                                                              .AUTODELRULENUM )
                                                                           .InnerJoin<diskgroup>()
                                                                             .On
                                                                             .Column( AutoDelJob.Columns.DISKGROUPNUM )
                                                                             .Equals
                                                                             .Column( diskgroup.Columns.DISKGROUPNUM )
                                                                           .Where.Column( AutoDelJob.Columns
                                                                                   .DISKGROUPNUM )
                                                                           .Equals.Value
                                                                           .And.Column(
                                                                             AutoDelJob.Columns.LOGICALPLATTERNUM )
                                                                           .GreaterThanEquals.Value
                                                                           .And.Column(
                                                                             AutoDelJob.Columns.LOGICALPLATTERNUM )
                                                                           .LessThanEquals.Value
                                                                           .OrderDescendingBy
                                                                           .Column( AutoDelJob.Columns.AUTODELJOBNUM
                                                                           ).EndQuery;

    /// <summary>
    /// Queries to select the detailed AutoDeletionJob set from the AutoDeletionJob table
    /// </summary>
    private static readonly IQuery _getDetailedAutoDeletionJobsByState = Select
                                                                          .Columns( AutoDelJob.Columns.All,
                                                                            UserAccount.Columns.USERNAME,
                                                                            UserAccount.Columns.USERNUM,
                                                                            AutoDelRule.Columns.RULENAME,
                                                                            diskgroup.Columns.DISKGROUPNAME,
                                                                            diskgroup.Columns.DISKGROUPNUM )
                                                                          .From<autodeljob>()
                                                                          .LeftOuterJoin<UserAccount>()
                                                                            .On
                                                                            .Column( AutoDelJob.Columns.USERNUM )
                                                                            .Equals
                                                                            .Column( UserAccount.Columns.USERNUM )
                                                                          .LeftOuterJoin<AutoDelRule>()
                                                                            .On
                                                                            .Column( AutoDelJob.Columns.AUTODELRULENUM )
                                                                            .Equals
                                                                            .Column( AutoDelRule.Columns.AUTODELRULENUM
                                                                            )
                                                                          .InnerJoin<diskgroup>()
                                                                            .On
                                                                            .Column( AutoDelJob.Columns.DISKGROUPNUM )
                                                                            .Equals
                                                                            .Column( diskgroup.Columns.DISKGROUPNUM )
                                                                          .Where.Column( AutoDelJob.Columns.JOBSTATE )
                                                                            .Equals.Value
                                                                          .OrderDescendingBy
                                                                          .Column( AutoDelJob.Columns.AUTODELJOBNUM )
                                                                          .EndQuery;

    /// <summary>
    /// Queries to select the detailed AutoDeletionJob set from the AutoDeletionJob table for a given state and logical platter range
    /// </summary>
    private static readonly IQuery _getDetailedAutoDeletionJobsByStateForLP = Select
                                                                               .Columns( AutoDelJob.Columns.All,
                                                                                 UserAccount.Columns.USERNAME,
                                                                                 UserAccount.Columns.USERNUM,
                                                                                 AutoDelRule.Columns.RULENAME,
                                                                                 diskgroup.Columns.DISKGROUPNAME,
                                                                                 diskgroup.Columns.DISKGROUPNUM )
                                                                               .From<autodeljob>()
                                                                               .LeftOuterJoin<UserAccount>()
                                                                                 .On
                                                                                 .Column( AutoDelJob.Columns.USERNUM )
                                                                                 .Equals
                                                                                 .Column( UserAccount.Columns.USERNUM )
                                                                               .LeftOuterJoin<AutoDelRule>()
                                                                                 .On
                                                                                 .Column(
                                                                                   AutoDelJob.Columns.AUTODELRULENUM )
                                                                                 .Equals
                                                                                 .Column(
                                                                                   AutoDelRule.Columns.AUTODELRULENUM )
                                                                               .InnerJoin<diskgroup>()
                                                                                 .On
                                                                                 .Column(
                                                                                   AutoDelJob.Columns.DISKGROUPNUM )
                                                                                 .Equals
                                                                                 .Column(
                                                                                   diskgroup.Columns.DISKGROUPNUM )
                                                                               .Where.Column( AutoDelJob.Columns
                                                                                       .JOBSTATE )
                                                                               .Equals.Value
                                                                               .And.Column( AutoDelJob.Columns
                                                                                       .DISKGROUPNUM )
                                                                               .Equals.Value
                                                                               .And.Column(
                                                                                 AutoDelJob.Columns
                                                                                           .LOGICALPLATTERNUM )
                                                                               .GreaterThanEquals.Value
                                                                               .And.Column(
                                                                                 AutoDelJob.Columns
                                                                                           .LOGICALPLATTERNUM )
                                                                               .LessThanEquals.Value
                                                                               .OrderDescendingBy
                                                                               .Column( AutoDelJob.Columns
                                                                                .AUTODELJOBNUM )
                                                                               .EndQuery;

    /// <summary>
    /// Queries to select the detailed AutoDeletionJobHistory entries from the AutoDeletionJobHistory table
    /// </summary>
    private static readonly IQuery _getLatestAutoDeletionJobHistory = Select
                                                                       .Columns( AutoDelJobHistory.Columns.All,
                                                                         UserAccount.Columns.USERNAME,
                                                                         UserAccount.Columns.USERNUM,
                                                                         AutoDelRule.Columns.RULENAME,
                                                                         diskgroup.Columns.DISKGROUPNAME,
                                                                         diskgroup.Columns.DISKGROUPNUM )
                                                                       .From<autodeljobhistory>()
                                                                       .LeftOuterJoin<UserAccount>()
                                                                         .On
                                                                         .Column( AutoDelJobHistory.Columns
                                                                          .APPROVEDBY )
                                                                         .Equals
                                                                         .Column( UserAccount.Columns.USERNUM )
                                                                       .LeftOuterJoin<AutoDelRule>()
                                                                         .On
                                                                         .Column(
                                                                           AutoDelJobHistory.Columns.AUTODELRULENUM
                                                                         )
                                                                         .Equals
                                                                         .Column( AutoDelRule.Columns.AUTODELRULENUM )
                                                                       .InnerJoin<diskgroup>()
                                                                         .On
                                                                         .Column(
                                                                           AutoDelJobHistory.Columns.DISKGROUPNUM )
                                                                         .Equals
                                                                         .Column( diskgroup.Columns.DISKGROUPNUM )
                                                                       .OrderDescendingBy
                                                                       .Column( AutoDelJobHistory.Columns.TIMEFINISHED )
                                                                       .EndQuery;

    /// <summary>
    /// Queries to select the detailed AutoDeletionJobHistory entries from the AutoDeletionJobHistory table
    /// by logical platter range.
    /// </summary>
    private static readonly IQuery _getAutoDeletionJobHistoryForLP = Select
                                                                      .Columns( AutoDelJobHistory.Columns.All,
                                                                        UserAccount.Columns.USERNAME,
                                                                        UserAccount.Columns.USERNUM,
                                                                        AutoDelRule.Columns.RULENAME,
                                                                        diskgroup.Columns.DISKGROUPNAME,
                                                                        diskgroup.Columns.DISKGROUPNUM )
                                                                      .From<autodeljobhistory>()
                                                                      .LeftOuterJoin<UserAccount>()
                                                                        .On
                                                                        .Column( AutoDelJobHistory.Columns.APPROVEDBY )
                                                                        .Equals
                                                                        .Column( UserAccount.Columns.USERNUM )
                                                                      .LeftOuterJoin<AutoDelRule>()
                                                                        .On
                                                                        .Column( AutoDelJobHistory.Columns
                                                                         .AUTODELRULENUM )
                                                                        .Equals
                                                                        .Column( AutoDelRule.Columns.AUTODELRULENUM )
                                                                      .InnerJoin<diskgroup>()
                                                                        .On
                                                                        .Column( AutoDelJobHistory.Columns.DISKGROUPNUM
                                                                        )
                                                                        .Equals
                                                                        .Column( diskgroup.Columns.DISKGROUPNUM )
                                                                      .Where.Column( AutoDelJobHistory.Columns.DISKGROUPNUM )
                                                                      .Equals.Value
                                                                      .And.Column( AutoDelJobHistory.Columns.LOGICALPLATTERNUM )
                                                                      .GreaterThanEquals.Value
                                                                      .And.Column( AutoDelJobHistory.Columns.LOGICALPLATTERNUM )
                                                                      .LessThanEquals.Value
                                                                      .OrderDescendingBy
                                                                      .Column( AutoDelJobHistory.Columns.TIMEFINISHED )
                                                                      .OrderAscendingBy
                                                                      .Column( AutoDelJobHistory.Columns.DISKGROUPNUM )
                                                                      .OrderAscendingBy
                                                                      .Column( AutoDelJobHistory.Columns
                                                                       .LOGICALPLATTERNUM )
                                                                      .EndQuery;

    /// <summary>
    /// Queries to select the runnable AutoDeletionJob set from the AutoDeletionJob table
    /// </summary>
    private static readonly IQuery _getRunnableAutoDeletionJobs = Select
                                                                   .From<Schema.autodeljob>()
                                                                   .Where.Column( AutoDelJob.Columns.DISABLED )
                                                                   .Equals.ConstantValue( 0 )
                                                                   .And.Column( AutoDelJob.Columns.JOBSTATE )
                                                                   .Equals
                                                                   .ConstantValue( AutoDeletionJobState.Accepted )
                                                                   .EndQuery;

    /// <summary>
    /// Queries to select all AutoDeletionJobHistory object from the AutoDeletionJobHistory table
    /// </summary>
    private static readonly IQuery _getAutoDeletionJobHistory = Select
                                                                 .From<Schema.autodeljobhistory>()
                                                                 .EndQuery;

    /// <summary>
    /// Selects distinct FILEPATH, disk group and logical platter triples from itemdatapage for one
    /// disk group and one logical platter. Both key columns are fixed by the parameters, so the
    /// distinct set is in effect one row per file path, and the three-column ordering reduces to
    /// ascending file path. A file stored across several pages therefore appears once.
    /// </summary>
    private static readonly IQuery _getAllDocumentPagesOnPlatter = Select
                                                                    .Distinct.Columns( ItemDataPage.Columns.FILEPATH,
                                                                      ItemDataPage.Columns.DISKGROUPNUM,
                                                                      ItemDataPage.Columns.LOGICALPLATTERNUM )
                                                                    .From<itemdatapage>()
                                                                    .Where.Column( ItemDataPage.Columns.DISKGROUPNUM )
                                                                    .Equals.Value
                                                                    .And.Column( ItemDataPage.Columns
                                                                      .LOGICALPLATTERNUM )
                                                                    .Equals.Value
                                                                    .OrderAscendingBy.Column(
                                                                      ItemDataPage.Columns.DISKGROUPNUM )
                                                                    .OrderAscendingBy.Column(
                                                                      ItemDataPage.Columns.LOGICALPLATTERNUM )
                                                                    .OrderAscendingBy.Column(
                                                                      ItemDataPage.Columns.FILEPATH )
                                                                    .EndQuery;

    /// <summary>
    /// Writes LASTATTEMPT, LASTABORTREASON and DISABLED for one job. UpdateFailedJob binds
    /// LastAbortTime to LASTATTEMPT, then the reason and the disabled flag, and finally the job
    /// number for the WHERE clause. Once DISABLED is set to a non-zero value, the job drops out of
    /// every query here that filters on DISABLED = 0, including the runnable list and all
    /// state-change updates.
    /// </summary>
    private static readonly IModifierQuery<autodeljob> _updateFailedAutoDeletionJob =
      Update<Schema.autodeljob>.Set
                             .Column( AutoDelJob.Columns.LASTATTEMPT ).Equals
                             .Value
                             .Column( AutoDelJob.Columns.LASTABORTREASON ).Equals
                             .Value
                             .Column( AutoDelJob.Columns.DISABLED ).Equals
                             .Value
                             .Where.Column( AutoDelJob.Columns.AUTODELJOBNUM ).Equals.Value
                             .EndQuery;

    /// <summary>
    /// Deletes one job row by number. Its only caller here is UpdateAutoDeletionJobAndHistory,
    /// which runs it inside a transaction after the matching history row has been inserted.
    /// </summary>
    private static readonly IModifierQuery<autodeljob> _removeAutoDeletionJob = Delete<Schema.autodeljob>
                                                                               .Where
                                                                               .Column( AutoDelJob.Columns
                                                                                .AUTODELJOBNUM )
                                                                               .Equals.Value
                                                                               .EndQuery;

    /// <summary>
    /// Counts jobs that match both a job-number parameter and a JOBSTATE parameter. Each
    /// state-change method calls it first, so a job already in the target state is reported as a
    /// success and is not updated a second time.
    /// </summary>
    private static IQuery _autoDeletionJobIsInState = Select
                                                     .Columns( FunctionExtensions.SQLCountOf( AutoDelJob.Columns
                                                      .AUTODELJOBNUM ) )
                                                     .From<autodeljob>()
                                                     .Where.Column( AutoDelJob.Columns.AUTODELJOBNUM ).Equals.Value
                                                     .And.Column( AutoDelJob.Columns.JOBSTATE ).Equals.Value.EndQuery;

    /// <summary>
    /// Moves a job to Accepted, records the approving user in USERNUM and clears JOBSTATEREASON to
    /// an empty string. BeginScope and EndScope group the OR, so the condition reads: job matches
    /// AND enabled AND (Held OR Pending). Without the grouping, SQL's AND-before-OR precedence
    /// would let the trailing OR match every Pending row. Parameters bind as user number, then job
    /// number.
    /// </summary>
    private static IModifierQuery<autodeljob> _approveAutoDeletionJob = Update<Schema.autodeljob>.Set
                                                                                                .Column(
                                                                                                  AutoDelJob.Columns
                                                                                                   .USERNUM ).Equals
                                                                                                .Value
                                                                                                .Column(
                                                                                                  AutoDelJob.Columns
                                                                                                   .JOBSTATEREASON )
                                                                                                .Equals.ConstantValue(
                                                                                                  "" )
                                                                                                .Column(
                                                                                                  AutoDelJob.Columns
                                                                                                   .JOBSTATE ).Equals
                                                                                                .ConstantValue(
                                                                                                  AutoDeletionJobState
                                                                                                   .Accepted )
                                                                                                .Where.Column(
                                                                                                  AutoDelJob.Columns
                                                                                                   .AUTODELJOBNUM )
                                                                                                .Equals.Value.And
                                                                                                .Column(
                                                                                                  AutoDelJob.Columns
                                                                                                   .DISABLED )
                                                                                                .Equals.ConstantValue(
                                                                                                  0 ).And.BeginScope
                                                                                                .Column(
                                                                                                  AutoDelJob.Columns
                                                                                                   .JOBSTATE ).Equals
                                                                                                .ConstantValue(
                                                                                                  AutoDeletionJobState
                                                                                                   .Held ).Or.Column(
                                                                                                  AutoDelJob.Columns
                                                                                                   .JOBSTATE ).Equals
                                                                                                .ConstantValue(
                                                                                                  AutoDeletionJobState
                                                                                                   .Pending ).EndScope
                                                                                                .EndQuery;

    /// <summary>
    /// Puts an enabled Accepted or Pending job on hold, storing the acting user, the given reason
    /// and HOLDUNTIL. Parameters bind as user, reason, hold-until time, then job number, the order
    /// HoldAutoDeletionJob passes. Denied or already Held rows are not touched. The stored
    /// HOLDUNTIL is what _releaseJobsHoldsWhereReleaseTimeMet later compares against.
    /// </summary>
    private static IModifierQuery<autodeljob> _holdAutoDeletionJob = Update<Schema.autodeljob>.Set
                                                                                             .Column(
                                                                                               AutoDelJob.Columns
                                                                                                .JOBSTATE ).Equals
                                                                                             .ConstantValue(
                                                                                               AutoDeletionJobState
                                                                                                .Held )
                                                                                             .Column(
                                                                                               AutoDelJob.Columns
                                                                                                .USERNUM ).Equals.Value
                                                                                             .Column(
                                                                                               AutoDelJob.Columns
                                                                                                .JOBSTATEREASON )
                                                                                             .Equals.Value
                                                                                             .Column(
                                                                                               AutoDelJob.Columns
                                                                                                .HOLDUNTIL ).Equals
                                                                                             .Value
                                                                                             .Where.Column(
                                                                                               AutoDelJob.Columns
                                                                                                .AUTODELJOBNUM )
                                                                                             .Equals.Value.And.Column(
                                                                                               AutoDelJob.Columns
                                                                                                .DISABLED ).Equals
                                                                                             .ConstantValue( 0 ).And
                                                                                             .BeginScope
                                                                                             .Column(
                                                                                               AutoDelJob.Columns
                                                                                                .JOBSTATE ).Equals
                                                                                             .ConstantValue(
                                                                                               AutoDeletionJobState
                                                                                                .Accepted ).Or.Column(
                                                                                               AutoDelJob.Columns
                                                                                                .JOBSTATE ).Equals
                                                                                             .ConstantValue(
                                                                                               AutoDeletionJobState
                                                                                                .Pending ).EndScope
                                                                                             .EndQuery;

    /// <summary>
    /// Sets an enabled Held or Pending job to Denied and records the acting user and reason; the
    /// scoped OR keeps both states inside the enabled check. An Accepted job is outside the
    /// condition and cannot be denied by this statement. Parameters bind as user, reason, then job
    /// number.
    /// </summary>
    private static IModifierQuery<autodeljob> _denyAutoDeletionJob = Update<Schema.autodeljob>.Set
                                                                                             .Column(
                                                                                               AutoDelJob.Columns
                                                                                                .JOBSTATE ).Equals
                                                                                             .ConstantValue(
                                                                                               AutoDeletionJobState
                                                                                                .Denied )
                                                                                             .Column(
                                                                                               AutoDelJob.Columns
                                                                                                .USERNUM ).Equals.Value
                                                                                             .Column(
                                                                                               AutoDelJob.Columns
                                                                                                .JOBSTATEREASON )
                                                                                             .Equals.Value
                                                                                             .Where.Column(
                                                                                               AutoDelJob.Columns
                                                                                                .AUTODELJOBNUM )
                                                                                             .Equals.Value.And.Column(
                                                                                               AutoDelJob.Columns
                                                                                                .DISABLED ).Equals
                                                                                             .ConstantValue( 0 ).And
                                                                                             .BeginScope
                                                                                             .Column(
                                                                                               AutoDelJob.Columns
                                                                                                .JOBSTATE ).Equals
                                                                                             .ConstantValue(
                                                                                               AutoDeletionJobState
                                                                                                .Held ).Or.Column(
                                                                                               AutoDelJob.Columns
                                                                                                .JOBSTATE ).Equals
                                                                                             .ConstantValue(
                                                                                               AutoDeletionJobState
                                                                                                .Pending ).EndScope
                                                                                             .EndQuery;

    /// <summary>
    /// Returns an enabled Denied job to Pending, records the acting user and clears the reason to
    /// an empty string. A job in any other state matches no row and is left as it is. Parameters
    /// bind as user, then job number.
    /// </summary>
    private static IModifierQuery<autodeljob> _resetAutoDeletionJobFromDeny = Update<Schema.autodeljob>.Set
                                                                                                     .Column(
                                                                                                       AutoDelJob.Columns
                                                                                                        .JOBSTATE ).Equals
                                                                                                     .ConstantValue(
                                                                                                       AutoDeletionJobState
                                                                                                        .Pending )
                                                                                                     .Column(
                                                                                                       AutoDelJob.
                                                                                                        Columns.USERNUM )
                                                                                                     .Equals.Value
                                                                                                     .Column(
                                                                                                       AutoDelJob.
                                                                                                        Columns.JOBSTATEREASON )
                                                                                                     .Equals.ConstantValue(
                                                                                                       "" )
                                                                                                     .Where.Column(
                                                                                                       AutoDelJob.Columns
                                                                                                        .AUTODELJOBNUM )
                                                                                                     .Equals.Value
                                                                                                     .And.Column(
                                                                                                       AutoDelJob
                                                                                                        .Columns
                                                                                                        .DISABLED )
                                                                                                     .Equals.
                                                                                                     ConstantValue( 0 )
                                                                                                     .And.Column(
                                                                                                       AutoDelJob
                                                                                                        .Columns
                                                                                                        .JOBSTATE )
                                                                                                     .Equals.
                                                                                                     ConstantValue(
                                                                                                       AutoDeletionJobState
                                                                                                        .Denied )
                                                                                                     .EndQuery;

    /// <summary>
    /// Returns an enabled Held job to Pending, records the acting user and blanks the reason.
    /// HOLDUNTIL is not reset by this statement, so the old value stays in the row. Parameters bind
    /// as user, then job number.
    /// </summary>
    private static IModifierQuery<autodeljob> _releaseAutoDeletionJobHold = Update<Schema.autodeljob>.Set
                                                                                                    .Column(
                                                                                                      AutoDelJob.Columns
                                                                                                       .JOBSTATE ).Equals
                                                                                                    .ConstantValue(
                                                                                                      AutoDeletionJobState
                                                                                                       .Pending )
                                                                                                    .Column(
                                                                                                      AutoDelJob.Columns
                                                                                                       .USERNUM ).Equals.
                                                                                                    Value
                                                                                                    .Column(
                                                                                                      AutoDelJob.Columns
                                                                                                       .JOBSTATEREASON )
                                                                                                    .Equals.ConstantValue(
                                                                                                      "" )
                                                                                                    .Where.Column(
                                                                                                      AutoDelJob.
                                                                                                       Columns.AUTODELJOBNUM )
                                                                                                    .Equals.Value.And.
                                                                                                    Column(
                                                                                                      AutoDelJob.Columns
                                                                                                       .DISABLED )
                                                                                                    .Equals.
                                                                                                    ConstantValue( 0 )
                                                                                                    .And.Column(
                                                                                                      AutoDelJob.Columns
                                                                                                       .JOBSTATE )
                                                                                                    .Equals.
                                                                                                    ConstantValue(
                                                                                                      AutoDeletionJobState
                                                                                                       .Held )
                                                                                                    .EndQuery;

    /// <summary>
    /// Bulk release: every enabled Held job whose HOLDUNTIL is at or before the single time
    /// parameter goes back to Pending with an empty reason. USERNUM is not written here, unlike the
    /// manual release. For example, with the parameter at noon, jobs held until 11:59 or exactly
    /// noon are released, while one held until 12:01 stays Held.
    /// </summary>
    private static IModifierQuery<autodeljob> _releaseJobsHoldsWhereReleaseTimeMet = Update<Schema.autodeljob>
                                                                                   .Set.Column( AutoDelJob.Columns
                                                                                     .JOBSTATE ).Equals.ConstantValue(
                                                                                     AutoDeletionJobState.Pending )
                                                                                   .Column( AutoDelJob.Columns
                                                                                     .JOBSTATEREASON ).Equals
                                                                                   .
                                                                                   ConstantValue( "" )
                                                                                   .Where.Column( AutoDelJob.Columns
                                                                                     .JOBSTATE ).Equals.
                                                                                   ConstantValue(
                                                                                     AutoDeletionJobState.Held )
                                                                                   .And.Column( AutoDelJob.Columns
                                                                                     .HOLDUNTIL ).LessThanEquals
                                                                                   .Value.And.Column(
                                                                                     AutoDelJob.Columns.DISABLED )
                                                                                   .Equals.
                                                                                   ConstantValue( 0 )
                                                                                   .EndQuery;

    /// <summary>
    /// Counts the physical platters of one disk group and logical platter that are created and not
    /// deleted. It uses the same filter as _getActivePhysicalPlatters, so the count equals the
    /// length of that list when both run against the same data.
    /// </summary>
    private static readonly IQuery _getActivePhysicalPlattersCount = Select
                                                                      .Columns(
                                                                        FunctionExtensions.SQLCountOf(
                                                                          physicalplatter.Columns.PHYSICALPLATTERNUM ) )
                                                                      .From<physicalplatter>()
                                                                      .Where.Column( physicalplatter.Columns
                                                                        .DISKGROUPNUM )
                                                                      .Equals.Value
                                                                      .And.Column( physicalplatter.Columns
                                                                        .LOGICALPLATTERNUM )
                                                                      .Equals.Value
                                                                      .And.Column( physicalplatter.Columns
                                                                        .PLATTERCREATED )
                                                                      .Equals.ConstantValue( 1 )
                                                                      .And.Column( physicalplatter.Columns
                                                                        .PLATTERDELETED )
                                                                      .Equals.ConstantValue( 0 ).EndQuery;

    /// <summary>
    /// Uses the same created and not-deleted filter as the count above, but returns full
    /// physicalplatter rows for one logical platter. There is no ORDER BY, so callers receive rows
    /// in whatever order the database produces.
    /// </summary>
    private static readonly IQuery _getActivePhysicalPlatters = Select
                                                                 .From<physicalplatter>()
                                                                 .Where.Column( physicalplatter.Columns.DISKGROUPNUM )
                                                                 .Equals.Value
                                                                 .And.Column( physicalplatter.Columns
                                                                   .LOGICALPLATTERNUM )
                                                                 .Equals.Value
                                                                 .And.Column( physicalplatter.Columns.PLATTERCREATED )
                                                                 .Equals.ConstantValue( 1 )
                                                                 .And.Column( physicalplatter.Columns.PLATTERDELETED )
                                                                 .Equals.ConstantValue( 0 ).EndQuery;

    /// <summary>
    /// Queries to select all enabled deletion rules which have an entry in AutoDelRuleXDG
    /// </summary>
    private static IQuery _getRulesByDiskGroupCopy = Select
                                                      .Columns( AutoDelRule.Columns.All, AutoDelRuleXDG.Columns.All )
                                                      .From<autodelrule>()
                                                      .InnerJoin<autodelrulexdg>()
                                                      .On
                                                      .Column( AutoDelRule.Columns.AUTODELRULENUM )
                                                      .Equals
                                                      .Column( AutoDelRuleXDG.Columns.AUTODELRULENUM )
                                                      .Where.Column( AutoDelRule.Columns.DISABLED )
                                                      .Equals
                                                      .ConstantValue( 0 )
                                                      .OrderAscendingBy.Column( AutoDelRuleXDG.Columns.DISKGROUPNUM )
                                                      .OrderAscendingBy.Column( AutoDelRuleXDG.Columns.PHYSICALPLATTERNUM )
                                                      .EndQuery;

    /// <summary>
    /// Parameters bind as disk group, lower and upper logical platter bound (both inclusive), then
    /// physical platter number. Only created, non-deleted rows pass, highest logical platter first.
    /// For bounds 10 and 12, rows on logical platters 10, 11 and 12 qualify and come back as 12,
    /// 11, 10.
    /// </summary>
    private static IQuery _getActivePhysicalPlattersInLogicalPlatterRange = Select
                                                                             .From<physicalplatter>()
                                                                             .Where.Column(
                                                                               physicalplatter.Columns.DISKGROUPNUM )
                                                                             .Equals.Value
                                                                             .And.Column( physicalplatter.Columns
                                                                               .LOGICALPLATTERNUM )
                                                                             .GreaterThanEquals.Value
                                                                             .And.Column( physicalplatter.Columns
                                                                               .LOGICALPLATTERNUM )
                                                                             .LessThanEquals.Value
                                                                             .And.Column( physicalplatter.Columns
                                                                               .PHYSICALPLATTERNUM )
                                                                             .Equals.Value
                                                                             .And.Column( physicalplatter.Columns
                                                                               .PLATTERCREATED )
                                                                             .Equals.ConstantValue( 1 )
                                                                             .And.Column( physicalplatter.Columns
                                                                               .PLATTERDELETED )
                                                                             .Equals.ConstantValue( 0 )
                                                                             .OrderDescendingBy.Column(
                                                                               physicalplatter.Columns
                                                                                .LOGICALPLATTERNUM ).EndQuery;

    // Retrieves auto deletion job information
    private static readonly IQuery _getAutoDeletionJobsForLogicalPlatter = Select
                                                                            .From<autodeljob>()
                                                                            .Where.Column(
                                                                              AutoDelJob.Columns.DISKGROUPNUM )
                                                                            .Equals.Value
                                                                            .And.Column( AutoDelJob.Columns
                                                                              .LOGICALPLATTERNUM )
                                                                            .Equals.Value
                                                                            .EndQuery;

    /// <summary>
    /// Filters jobs by all three platter keys with no state or DISABLED condition.
    /// GetAutoDeletionJobForPhysicalPlatter maps the result to one model, and
    /// _doesAutoDeletionJobExistForPhysicalPlatter counts rows with the same three conditions.
    /// </summary>
    private static readonly IQuery _getAutoDeletionJobForPhysicalPlatter = Select
                                                                            .From<autodeljob>()
                                                                            .Where.Column(
                                                                              AutoDelJob.Columns.DISKGROUPNUM )
                                                                            .Equals.Value
                                                                            .And.Column( AutoDelJob.Columns
                                                                              .LOGICALPLATTERNUM )
                                                                            .Equals.Value
                                                                            .And.Column( AutoDelJob.Columns
                                                                              .PHYSICALPLATTERNUM )
                                                                            .Equals.Value.EndQuery;

    /// <summary>
    /// Retrieves the physical to logical platter information for the specified Diskgroup Num, a range of logical platter numbers, and the specified physical platter number.
    /// </summary>
    private static IQuery _getPhysicalJoinLogicalPlatters = Select
                                                             .Columns( physicalplatter.Columns.All,
                                                               Logicalplatter.Columns.All )
                                                             .From<physicalplatter>()
                                                             .InnerJoin<logicalplatter>()
                                                             .On
                                                             .Column( physicalplatter.Columns.LOGICALPLATTERNUM )
                                                             .Equals
                                                             .Column(
                                                               Logicalplatter.Columns.LOGICALPLATTERNUM )
                                                             .Where.Column( physicalplatter.Columns.DISKGROUPNUM )
                                                             .Equals.Value
                                                             .And.Column( Logicalplatter.Columns.DISKGROUPNUM )
                                                             .Equals.Value
                                                             .And.Column( Logicalplatter.Columns.LOGICALPLATTERNUM )
                                                             .GreaterThanEquals.Value
                                                             .And.Column( Logicalplatter.Columns.LOGICALPLATTERNUM )
                                                             .LessThanEquals.Value
                                                             .And.Column( physicalplatter.Columns.PHYSICALPLATTERNUM )
                                                             .Equals.Value
                                                             .OrderAscendingBy.Column(
                                                               physicalplatter.Columns.LOGICALPLATTERNUM )
                                                             .EndQuery;

    /// <summary>
    /// Retrieves the physical platters on delete queue
    /// </summary>
    private static IQuery _getPhysicalPlattersOnDeleteQueue = Select
                                                               .From<physicalplatter>()
                                                               .Where.Column( physicalplatter.Columns.ONDELETEQUEUE )
                                                               .Equals.ConstantValue( 1 )
                                                               .And.Column( physicalplatter.Columns.PLATTERCREATED )
                                                               .Equals.ConstantValue( 1 )
                                                               .And.Column( physicalplatter.Columns.PLATTERDELETED )
                                                               .Equals.ConstantValue( 0 )
                                                               .EndQuery;

    /// <summary>
    /// Check for auto deletion job existence.
    /// </summary>
    private static IQuery _doesAutoDeletionJobExistForPhysicalPlatter = Select
                                                                      .Columns(
                                                                        FunctionExtensions.SQLCountOf(
                                                                          AutoDelJob.Columns.AUTODELJOBNUM ) )
                                                                      .From<autodeljob>()
                                                                      .Where.Column(
                                                                        AutoDelJob.Columns.DISKGROUPNUM )
                                                                      .Equals.Value
                                                                      .And.Column( AutoDelJob.Columns
                                                                        .LOGICALPLATTERNUM )
                                                                      .Equals.Value
                                                                      .And.Column( AutoDelJob.Columns
                                                                        .PHYSICALPLATTERNUM )
                                                                      .Equals.Value.EndQuery;

    #endregion // AutoDeletion Job

    #region Known Infinite Platters

    /// <summary>
    /// Counts created, non-deleted physical platters of one logical platter whose MAXLOGICALPLATTER
    /// is 0. This is the total from which GetCountNonQueuedDeletionInfinitePlatters subtracts the
    /// platters that already have a job.
    /// </summary>
    private static IQuery _nonDeletedInfinitePlatters =
      Select
         .Columns( FunctionExtensions.SQLCountOf( physicalplatter.Columns.PHYSICALPLATTERNUM ) )
         .From<physicalplatter>()
         .Where.Column( physicalplatter.Columns.DISKGROUPNUM ).Equals.Value
         .And.Column( physicalplatter.Columns.LOGICALPLATTERNUM ).Equals.Value
         .And.Column( physicalplatter.Columns.PLATTERCREATED ).Equals.ConstantValue( 1 )
         .And.Column( physicalplatter.Columns.PLATTERDELETED ).Equals.ConstantValue( 0 )
         .And.Column( physicalplatter.Columns.MAXLOGICALPLATTER ).Equals.ConstantValue( 0 )
         .EndQuery;

    /// <summary>
    /// Applies the same platter filter as _nonDeletedInfinitePlatters, but inner-joins autodeljob
    /// on disk group, logical and physical platter number, so only platters with a job row are
    /// counted. The count runs over joined rows, so each matching job row adds one.
    /// </summary>
    private static IQuery _infinitePlattersPendingDeletionCount =
      Select
         .Columns( FunctionExtensions.SQLCountOf( physicalplatter.Columns.PHYSICALPLATTERNUM ) )
         .From<physicalplatter>()
         .InnerJoin<autodeljob>()
         .On.Column( physicalplatter.Columns.DISKGROUPNUM ).Equals.Column( AutoDelJob.Columns.DISKGROUPNUM )
         .And.Column( physicalplatter.Columns.LOGICALPLATTERNUM ).Equals.Column( AutoDelJob.Columns.LOGICALPLATTERNUM )
         .And.Column( physicalplatter.Columns.PHYSICALPLATTERNUM )
         .Equals.Column( AutoDelJob.Columns.PHYSICALPLATTERNUM )
         .Where.Column( physicalplatter.Columns.DISKGROUPNUM ).Equals.Value
         .And.Column( physicalplatter.Columns.LOGICALPLATTERNUM ).Equals.Value
         .And.Column( physicalplatter.Columns.PLATTERCREATED ).Equals.ConstantValue( 1 )
         .And.Column( physicalplatter.Columns.PLATTERDELETED ).Equals.ConstantValue( 0 )
         .And.Column( physicalplatter.Columns.MAXLOGICALPLATTER ).Equals.ConstantValue( 0 )
         .EndQuery;

    /// <summary>
    /// Counts encryption migration jobs with ISCOMPLETED = 0 for one disk group and logical
    /// platter. A migration that is marked completed does not count, so the answer turns false as
    /// soon as every matching job is completed.
    /// </summary>
    private static IQuery _volumeHasPendingEncryptionMigrationJob =
      Select
         .Columns( FunctionExtensions.SQLCountOf( DGEncrMigrationJob.Columns.DGMIGRATIONJOBNUM ) )
         .From<dgencrmigrationjob>()
         .Where.Column( DGEncrMigrationJob.Columns.ISCOMPLETED ).Equals.ConstantValue( 0 )
         .And.Column( DGEncrMigrationJob.Columns.DISKGROUPNUM ).Equals.Value
         .And.Column( DGEncrMigrationJob.Columns.LOGICALPLATTERNUM ).Equals.Value
         .EndQuery;

    /// <summary>
    /// Selects every itemdatapage row for one disk group and logical platter with no column list or
    /// ordering. FilesReferencingPlatter only asks whether at least one row comes back.
    /// </summary>
    private static IQuery _filesReferencingPlatter =
      Select
         .From<itemdatapage>()
         .Where.Column( ItemDataPage.Columns.DISKGROUPNUM ).Equals.Value
         .And.Column( ItemDataPage.Columns.LOGICALPLATTERNUM ).Equals.Value
         .EndQuery;

    /// <summary>
    /// Counts distinct FILEPATH values for one disk group and logical platter, so a file split over
    /// several pages is counted once. FileCountOnPlatter reads it through GetSqlDistinctCount.
    /// </summary>
    private static IQuery _fileCountOnPlatter =
      Select
         .Columns( FunctionExtensions.SQLDistinctCountOf( ItemDataPage.Columns.FILEPATH ) )
         .From<itemdatapage>()
         .Where.Column( ItemDataPage.Columns.DISKGROUPNUM ).Equals.Value
         .And.Column( ItemDataPage.Columns.LOGICALPLATTERNUM ).Equals.Value
         .EndQuery;

    #endregion

    /// <summary>
    /// Queries to select a count of runnable autodeletion jobs
    /// </summary>
    private static IQuery _selectRunnablePlatterDeletionJobCount = Select
                                                                    .Columns(
                                                                      FunctionExtensions.SQLCountOf( AutoDelJob.Columns
                                                                       .AUTODELJOBNUM ) )
                                                                    .From<autodeljob>()
                                                                    .Where.Column( AutoDelJob.Columns.DISABLED )
                                                                    .Equals.ConstantValue( 0 )
                                                                    .And.Column( AutoDelJob.Columns.JOBSTATE )
                                                                    .Equals.ConstantValue( AutoDeletionJobState
                                                                     .Accepted )
                                                                    .EndQuery;

    /// <summary>
    /// Queries to get a list of AutoDeletionHistory records that also have the physical platter's last used drive,
    /// the disk group name and the approving user. Values are joined on the disk group and platter numbers.
    /// </summary>
    private static IQuery _getAutoDelJobHistoriesByIDs =
      Select
         .Columns( AutoDelJobHistory.Columns.All, physicalplatter.Columns.LASTUSEDDRIVE, diskgroup.Columns.DISKGROUPNAME,
           diskgroup.Columns.DISKGROUPNUM, UserAccount.Columns.USERNAME, UserAccount.Columns.USERNUM )
         .From<autodeljobhistory>()
         .InnerJoin<diskgroup>()
           .On.Column( AutoDelJobHistory.Columns.DISKGROUPNUM ).Equals.Column( diskgroup.Columns.DISKGROUPNUM )
           .InnerJoin<physicalplatter>()
             .On.Column( AutoDelJobHistory.Columns.DISKGROUPNUM ).Equals.Column( physicalplatter.Columns.DISKGROUPNUM )
             .And.Column( AutoDelJobHistory.Columns.LOGICALPLATTERNUM )
             .Equals.Column( physicalplatter.Columns.LOGICALPLATTERNUM )
             .And.Column( AutoDelJobHistory.Columns.PHYSICALPLATTERNUM )
             .Equals.Column( physicalplatter.Columns.PHYSICALPLATTERNUM )
             .LeftOuterJoin<useraccount>()
               .On.Column( AutoDelJobHistory.Columns.APPROVEDBY ).Equals.Column( UserAccount.Columns.USERNUM )
         .Where.Column( AutoDelJobHistory.Columns.AUTODELJOBHISTNUM ).In.Values
         .EndQuery;

    /// <summary>
    /// Stores the context used by every later call; constructing the object runs no query.
    /// </summary>
    public AutoDeletionDataAccess( DatabaseContext dbContext )
    {
      _dbContext = dbContext;
    }

    /// <summary>
    /// Gets the AutoDeletion task configuration from the AutoDelTask table given the task ID.
    /// </summary>
    /// <param name="taskID">Task ID of the scheduled task that the configuration is associated with.</param>
    /// <returns>An AutoDeletionTaskConfiguration if configuration present otherwise null.</returns>
    public AutoDeletionTaskConfiguration GetAutoDeletionTaskConfiguration( long taskID )
    {
      // The task ID is the only parameter of the SCHEDTASKNUM lookup, and the result is read as a
      // single autodeltask row.
      var autodelTask = _dbContext.ExecuteAs<Schema.autodeltask>(
        _getAutoDelTaskConfigurationByIdQuery,
        taskID );

      // Only a non-null row is wrapped in a configuration model. SetAutoDeletionTaskConfiguration
      // treats the null returned otherwise as "not yet configured" and inserts a row.
      if( autodelTask != null )
      {
        return new AutoDeletionTaskConfiguration( autodelTask );
      }

      return null;
    }

    /// <summary>
    /// Updates the last abort time, last abort reason and disabled flag of the given auto-deletion job.
    /// </summary>
    /// <param name="job">Job to update</param>
    /// <returns>Whether or not the update was successful</returns>
    public bool UpdateFailedJob( AutoDeletionJob job )
    {
      // Arguments follow the Value order of _updateFailedAutoDeletionJob: abort time into
      // LASTATTEMPT, abort reason, disabled flag, then job number. The result is true only when at
      // least one row was updated, so a job number that has already been moved to history gives
      // false.
      return _dbContext.Execute( _updateFailedAutoDeletionJob,
               job.LastAbortTime,
               job.LastAbortReason,
               job.Disabled,
               job.JobNumber ) > 0;
    }

    /// <summary>
    /// Returns all enabled deletion rules together with their disk group copy entries.
    /// </summary>
    public List<AutoDeletionRuleConfiguration> GetRulesByDiskGroupCopy()
    {
      // Each aggregate holds one autodelrule and one autodelrulexdg object from the inner join. A
      // rule with three XDG rows therefore yields three configurations, and a rule with none
      // yields nothing. Disabled rules are filtered out by the query.
      var resultsAggregate = _dbContext.Execute( _getRulesByDiskGroupCopy );
      var rules = new List<AutoDeletionRuleConfiguration>();

      foreach( AggregateDataObject adp in resultsAggregate )
      {
        // Pairs each rule with the XDG row from the same result row, so the list keeps the query's
        // ordering by disk group and then physical platter number.
        var ruleConfig = new AutoDeletionRuleConfiguration(
          new AutoDeletionRule( adp.GetDataObject<Schema.autodelrule>() ),
          new AutoDeletionRuleXDG( adp.GetDataObject<Schema.autodelrulexdg>() ) );
        rules.Add( ruleConfig );
      }

      // When no enabled rule has an XDG entry, an empty list is returned rather than null.
      return rules;
    }

    /// <summary>
    /// Retrieves the active physical platters with the given physical platter number in the given logical platter range,
    /// sorted by logical platter number in descending order.
    /// </summary>
    /// <param name="diskgroup">diskgroup number</param>
    /// <param name="logicalplatterstart">Lower bound for logical platter number</param>
    /// <param name="logicalplatterend">Upper bound for logical platter number</param>
    /// <param name="physicalplatter">physical platter number</param>
    public List<PhysicalPlatter> GetActivePhysicalPlattersInRange( long diskgroup, long logicalplatterstart, long logicalplatterend, long physicalplatter )
    => _dbContext.Execute( _getActivePhysicalPlattersInLogicalPlatterRange, diskgroup, logicalplatterstart, logicalplatterend, physicalplatter )
                 .Select( ado => new PhysicalPlatter( ado.GetDataObject<Schema.physicalplatter>() ) ).ToList();

    /// <summary>
    /// Returns every job row for one disk group and logical platter, mapped to AutoDeletionJob
    /// models, regardless of state or DISABLED flag. Jobs for all physical platters of that logical
    /// platter are included.
    /// </summary>
    public List<AutoDeletionJob> GetAutoDeletionJobsForLogicalPlatter( long diskgroupnum, long logicalplatternum )
    {
      return _dbContext.ExecuteListAs<autodeljob, AutoDeletionJob>(
        _getAutoDeletionJobsForLogicalPlatter,
        diskgroupnum,
        logicalplatternum );
    }

    /// <summary>
    /// Returns autodeletion job for a physical platter
    /// </summary>
    /// <param name="diskgroupnum">diskgroup number</param>
    /// <param name="logicalplatternum">logical platter number</param>
    /// <param name="physicalplatternum">physical platter number</param>
    /// <returns>AutoDeletionJob if an AutoDeletionJob exists, null if it doesn't</returns>
    public AutoDeletionJob GetAutoDeletionJobForPhysicalPlatter( long diskgroupnum, long logicalplatternum, long physicalplatternum )
    {
      // Arguments bind as disk group, logical platter, then physical platter. There is no state or
      // DISABLED filter, so a Denied, Held or disabled job is returned as well.
      return _dbContext.ExecuteAs<autodeljob, AutoDeletionJob>( _getAutoDeletionJobForPhysicalPlatter, diskgroupnum, logicalplatternum, physicalplatternum );
    }

    /// <summary>
    /// Retrieves the distinct set of document pages on the given logical platter.
    /// </summary>
    /// <param name="diskgroup">diskgroup number</param>
    /// <param name="logicalplatter">logical platter number</param>
    /// <returns>The results are sorted by disk groups, then platters, then files.</returns>
    public IDisposableResults<itemdatapage> GetAllUniqueDocumentFilesOnPlatter( long diskgroup, long logicalplatter )
    => new DisposableResults<itemdatapage>( _dbContext.ExecuteDataReader( _getAllDocumentPagesOnPlatter, diskgroup, logicalplatter ) );

    /// <summary>
    /// Returns a list of all detailed AutoDeletionJobs based on given state
    /// </summary>
    public IEnumerable<Tuple<AutoDeletionJob, string, string, string>> GetDetailedAutoDeletionJobsByJobState(AutoDeletionJobState state)
    {
      // The enum is passed directly as the JOBSTATE parameter, whereas the ForLP variant first
      // casts it to long. Because the method is an iterator, the query runs only when the caller
      // starts enumerating, and runs again on each new enumeration.
      var resultsAggregate = _dbContext.Execute(_getDetailedAutoDeletionJobsByState, state);

      foreach (AggregateDataObject adp in resultsAggregate)
      {
        var job = new AutoDeletionJob(adp.GetDataObject<Schema.autodeljob>());
        // The user and rule objects come from left outer joins, while the disk group comes from an
        // inner join. A job whose disk group row is missing never reaches this loop.
        var username = adp.GetDataObject<Schema.useraccount>().username;
        var diskgrpname = adp.GetDataObject<Schema.diskgroup>().diskgroupname;
        var deletionRule = adp.GetDataObject<Schema.autodelrule>().rulename;
        // Tuple order is job, user name, disk group name, rule name. All the detailed job readers
        // below use the same layout.
        yield return new Tuple<AutoDeletionJob, string, string, string>(job, username, diskgrpname, deletionRule);
      }
    }

    /// <summary>
    /// Returns a list of all detailed AutoDeletionJobs
    /// </summary>
    public IEnumerable<Tuple<AutoDeletionJob, string, string, string>> GetAllDetailedAutoDeletionJobs()
    {
      // Runs the unfiltered detailed query: every job joined to its disk group, highest job number
      // first. As an iterator, nothing executes until enumeration begins.
      var resultsAggregate = _dbContext.Execute( _getAllDetailedAutoDeletionJobs );

      foreach( AggregateDataObject adp in resultsAggregate )
      {
        var job = new AutoDeletionJob( adp.GetDataObject<Schema.autodeljob>() );
        // The user name comes from the join on the job's USERNUM, which the approve, hold, deny
        // and release updates overwrite with the acting user.
        var username = adp.GetDataObject<Schema.useraccount>().username;
        var diskgrpname = adp.GetDataObject<Schema.diskgroup>().diskgroupname;
        var deletionRule = adp.GetDataObject<Schema.autodelrule>().rulename;
        yield return new Tuple<AutoDeletionJob, string, string, string>( job, username, diskgrpname, deletionRule );
      }
    }


    /// <summary>
    /// Gets a list of AutoDeletionJobs in a given state for the given diskgroup and volume range.
    /// </summary>
    /// <param name="state">Job state to filter by</param>
    /// <param name="diskGroupNum">diskgroup number</param>
    /// <param name="volumeRangeStart">Lower bound for logical platter number</param>
    /// <param name="volumeRangeEnd">Upper bound for logical platter number</param>
    public IEnumerable<Tuple<AutoDeletionJob, string, string, string>> GetDetailedAutoDeletionJobsByJobStateForLP( AutoDeletionJobState state,
      long diskGroupNum, long volumeRangeStart, long volumeRangeEnd )
    {
      // Casting to long binds the enum's numeric value as the JOBSTATE parameter.
      long convertedState = (long) state;
      // Parameters bind as state, disk group, then the inclusive lower and upper logical platter
      // bounds. With bounds 4 and 6, matching jobs on logical platters 4, 5 and 6 are returned,
      // highest job number first.
      var resultsAggregate = _dbContext.Execute( _getDetailedAutoDeletionJobsByStateForLP, convertedState, diskGroupNum, volumeRangeStart, volumeRangeEnd );

      foreach( AggregateDataObject adp in resultsAggregate )
      {
        // Same per-row unpacking as GetAllDetailedAutoDeletionJobs, so callers can treat results
        // from either method alike.
        var job = new AutoDeletionJob( adp.GetDataObject<Schema.autodeljob>() );
        var username = adp.GetDataObject<Schema.useraccount>().username;
        var diskgrpname = adp.GetDataObject<Schema.diskgroup>().diskgroupname;
        var deletionRule = adp.GetDataObject<Schema.autodelrule>().rulename;
        yield return new Tuple<AutoDeletionJob, string, string, string>( job, username, diskgrpname, deletionRule );
      }
    }

    /// <summary>
    /// Gets a list of detailed AutoDeletionJobs for the given diskgroup and volume range.  Returns all with no filter based on their state.
    /// </summary>
    /// <param name="diskGroupNum">diskgroup number</param>
    /// <param name="volumeRangeStart">Lower bound for logical platter number</param>
    /// <param name="volumeRangeEnd">Upper bound for logical platter number</param>
    public IEnumerable<Tuple<AutoDeletionJob, string, string, string>> GetAllDetailedAutoDeletionJobsForLP( long diskGroupNum, long volumeRangeStart, long volumeRangeEnd )
    {
      // Disk group and an inclusive logical platter range are the only filters. Jobs in every
      // state and with any DISABLED value are returned, highest job number first.
      var resultsAggregate = _dbContext.Execute( _getAllDetailedAutoDeletionJobsForLP, diskGroupNum, volumeRangeStart,
        volumeRangeEnd );

      foreach( AggregateDataObject adp in resultsAggregate )
      {
        var job = new AutoDeletionJob( adp.GetDataObject<Schema.autodeljob>() );
        var username = adp.GetDataObject<Schema.useraccount>().username;
        var diskgrpname = adp.GetDataObject<Schema.diskgroup>().diskgroupname;
        var deletionRule = adp.GetDataObject<Schema.autodelrule>().rulename;
        yield return new Tuple<AutoDeletionJob, string, string, string>( job, username, diskgrpname, deletionRule );
      }
    }

    /// <summary>
    /// Returns a list of all detailed AutoDeletionJobHistorys
    /// </summary>
    public IEnumerable<Tuple<AutoDeletionJobHistory, string, string, string>> GetLatestAutoDeletionJobHistory()
    {
      // Reads every history row, with no row limit, newest TIMEFINISHED first. The user is joined
      // through APPROVEDBY rather than through a job's USERNUM.
      var resultsAggregate = _dbContext.Execute( _getLatestAutoDeletionJobHistory );

      foreach( AggregateDataObject adp in resultsAggregate )
      {
        var jobHistory = new AutoDeletionJobHistory( adp.GetDataObject<Schema.autodeljobhistory>() );
        // This user name belongs to the approver recorded in the history row, taken from the left
        // outer join on APPROVEDBY.
        var username = adp.GetDataObject<Schema.useraccount>().username;
        var diskgrpname = adp.GetDataObject<Schema.diskgroup>().diskgroupname;
        var deletionRule = adp.GetDataObject<Schema.autodelrule>().rulename;
        yield return new Tuple<AutoDeletionJobHistory, string, string, string>( jobHistory, username, diskgrpname, deletionRule );
      }
    }

    /// <summary>
    /// Gets a list of AutoDeletionJobHistories between a range of platter numbers inclusive of both values.
    /// </summary>
    /// <param name="diskgroupnum">diskgroup number</param>
    /// <param name="logicalplatterstart">Lower bound for logical platter number</param>
    /// <param name="logicalplatterend">Upper bound for logical platter number</param>
    public IEnumerable<Tuple<AutoDeletionJobHistory, string, string, string>> GetAutoDeletionJobHistoryForLP( long diskgroupnum, long logicalplatterstart, long logicalplatterend )
    {
      // Parameters bind as disk group, then the inclusive lower and upper logical platter bounds.
      // Rows with the same TIMEFINISHED are further ordered by disk group and then logical
      // platter, both ascending.
      var resultsAggregate = _dbContext.Execute( _getAutoDeletionJobHistoryForLP, diskgroupnum, logicalplatterstart, logicalplatterend );

      foreach( AggregateDataObject adp in resultsAggregate )
      {
        // Unpacks each joined row into the same four-part tuple as
        // GetLatestAutoDeletionJobHistory: history, approver name, disk group name, rule name.
        var jobHistory = new AutoDeletionJobHistory( adp.GetDataObject<Schema.autodeljobhistory>() );
        var username = adp.GetDataObject<Schema.useraccount>().username;
        var diskgrpname = adp.GetDataObject<Schema.diskgroup>().diskgroupname;
        var deletionRule = adp.GetDataObject<Schema.autodelrule>().rulename;
        yield return new Tuple<AutoDeletionJobHistory, string, string, string>( jobHistory, username, diskgrpname, deletionRule );
      }
    }

    /// <summary>
    /// Gets an auto deletion job from the AutoDeletionJob table given an ID.
    /// </summary>
    /// <param name="job">Job</param>
    /// <returns>An AutoDeletionJob </returns>
    public AutoDeletionJob GetJob( AutoDeletionJob job )
    {
      // Only the number of the job passed in is used; its other fields are ignored. The row
      // currently in the table is returned whatever its state, so this re-reads a job after other
      // code has changed it.
      var jobId = job.JobNumber;
      return _dbContext.ExecuteAs<Schema.autodeljob, AutoDeletionJob>( _getAutoDeletionJob, jobId );
    }

    /// <summary>
    /// Checks to see if the given auto-deletion job is still valid given the job number. If it is not, return null. 
    /// If the job is still valid, return the model.
    /// </summary>
    /// <param name="autodeljobnum">Job number</param>
    /// <returns>Model of the auto-deletion job, if the job is still valid. Otherwise null.</returns>
    public AutoDeletionJob GetValidAutoDeletionJobByJobNumber( long autodeljobnum )
    {
      // The job is returned only while it is enabled and Accepted. A job that was held, denied or
      // disabled after being picked up therefore comes back as null, per the contract above.
      return _dbContext.ExecuteAs<Schema.autodeljob, AutoDeletionJob>( _getValidAutoDelJobByJobNumber, autodeljobnum );
    }

    /// <summary>
    /// Returns every enabled job in the Accepted state, mapped to models.
    /// GetRunnablePlatterDeletionJobCount counts the same set without loading it.
    /// </summary>
    public IEnumerable<AutoDeletionJob> GetRunnableAutoDeletionJobs()
    {
      return _dbContext.ExecuteListAs<Schema.autodeljob, AutoDeletionJob>( _getRunnableAutoDeletionJobs );
    }

    /// <summary>
    /// Removes a given AutoDeletionJob from the AutoDeletionJob Table and inserts the 
    /// given AutoDeletionJob into the AutoDeletionHistory table.
    /// </summary>
    /// <param name="job">The AutoDeletionJob to remove</param>
    /// <returns>true if the AutoDeletionJob were updated. false otherwise.</returns>
    public bool UpdateAutoDeletionJobAndHistory( AutoDeletionJob job )
    {
      // Inserting the history row and deleting the job share one transaction. Commit is reached
      // only when both succeed; an early return leaves the transaction uncommitted when the using
      // block disposes it.
      using( DatabaseTransaction transaction = _dbContext.BeginTransaction() )
      {
        // The history model is built from the job object passed in, not from a fresh read of the
        // table, so the caller's in-memory values are what get recorded.
        var nextHistoryJob = new AutoDeletionJobHistory( job );
        // A failed insert returns before the delete runs, so the job row is not removed on this
        // path.
        if( !_dbContext.Insert( nextHistoryJob ) )
        {
          return false;
        }

        // Zero affected rows means no job with that number was left to delete. Returning here
        // skips the commit, so the history row inserted above is not committed either.
        if( _dbContext.Execute( _removeAutoDeletionJob, job.JobNumber ) == 0 )
        {
          return false;
        }

        // Commit is called inside the using block, before disposal; only after it does the method
        // return true.
        transaction.Commit();
      }

      return true;
    }

    #region Deletion info

    /// <summary>
    /// Enables the auto deletion job given the auto deletion Job's ID. If the auto deletion job
    /// could not be enabled than it is already not in the accepted state which means the job
    /// is no longer enabled eligible and true is returned.
    /// </summary>
    /// <param name="jobID">The auto deletion Job's ID</param>
    /// <param name="usernum">The user's user num that is enabling the auto deletion job. User validation done in
    /// the worker before this is call</param>
    /// <returns>true if the auto deletion job was successfully enabled OR the auto deletion job is no longer 
    /// eligible to be changed stats. false otherwise.</returns>
    public bool ApproveAutoDeletionJob( long jobID, long usernum )
    {
      // If the job is already Accepted, success is reported without a write. A repeated approval
      // therefore returns true and keeps the USERNUM stored by the first approval.
      if( _dbContext.GetSqlCount( autodeljob.Columns.AUTODELJOBNUM, _autoDeletionJobIsInState, jobID,
        AutoDeletionJobState.Accepted ) > 0 )
      {
        return true;
      }

      // Otherwise only an enabled Held or Pending job changes, and the update count decides the
      // result. Example: job 42, enabled and Pending, becomes Accepted with USERNUM set to the
      // caller, and true is returned. A Denied, disabled or missing job updates zero rows and
      // gives false.
      return _dbContext.Execute( _approveAutoDeletionJob, usernum, jobID ) > 0;
    }

    /// <summary>
    /// Attempts to put the specified auto deletion job on hold. The auto deletion job will by default
    /// be held indefinitely but tried to be held shortly after being approved. If the auto deletion job
    /// could not be put on hold then it is already not in the pending or accepted state which means the job
    /// is no longer eligible and true is returned.
    /// </summary>
    /// <param name="jobID">ID of the auto deletion job</param>
    /// <param name="modifiedByUsernum">User Num of the user putting the job on hold.</param>
    /// <param name="reason">If provided, a reason for holding the job.</param>
    /// <param name="releaseDate">Date/Time the job should be released.</param>
    /// <returns>true if the auto deletion job was successfully put on hold OR the auto deletion job is no longer 
    /// eligible to be changed stats. false otherwise.</returns>
    public bool HoldAutoDeletionJob( long jobID, long modifiedByUsernum, string reason, DateTime releaseDate )
    {
      // An already Held job counts as success, so a second hold call does not overwrite the user,
      // reason or HOLDUNTIL stored by the first.
      if( _dbContext.GetSqlCount( autodeljob.Columns.AUTODELJOBNUM, _autoDeletionJobIsInState, jobID,
        AutoDeletionJobState.Held ) > 0 )
      {
        return true;
      }

      // Arguments follow the update's Value order: user, reason, release date (stored in
      // HOLDUNTIL), job number. Only an enabled Accepted or Pending job is changed; a Denied,
      // disabled or missing job yields zero rows and false.
      return _dbContext.Execute( _holdAutoDeletionJob, modifiedByUsernum, reason, releaseDate, jobID ) >
             0;
    }

    /// <summary>
    /// Attempts to deny the specified auto deletion job. If the auto deletion job
    /// could not be denied then it is already not in the pending or held state which means the job
    /// is no longer eligible and true is returned.
    /// </summary>
    /// <param name="jobID">ID of the auto deletion job</param>
    /// <param name="usernum">User Num of the user denying the job.</param>
    /// <param name="reason">If provided, a reason for denying the job.</param>
    /// <returns>true if the auto deletion job was successfully denied OR the auto deletion job is no longer 
    /// eligible to be changed stats. false otherwise.</returns>
    public bool DenyAutoDeletionJob( long jobID, long usernum, string reason )
    {
      // An already Denied job returns true without changing the stored user or reason.
      if( _dbContext.GetSqlCount( autodeljob.Columns.AUTODELJOBNUM, _autoDeletionJobIsInState, jobID,
        AutoDeletionJobState.Denied ) > 0 )
      {
        return true;
      }

      // Only an enabled Held or Pending job becomes Denied. An Accepted job is outside the
      // update's condition, so denying it gives false.
      return _dbContext.Execute( _denyAutoDeletionJob, usernum, reason, jobID ) > 0;
    }

    /// <summary>
    /// Attempts to reset the job's state that was previously set as denied to pending.
    /// </summary>
    /// <param name="jobID">ID of the auto deletion job</param>
    /// <param name="usernum">User Num of the user performing the action.</param>
    /// <returns>true if the auto deletion job was successfully changed to pending OR the auto deletion job is no longer 
    /// eligible to be changed stats. false otherwise.</returns>
    public bool ResetAutoDeletionJobFromDeny( long jobID, long usernum )
    {
      // A job that is already Pending is treated as done, whichever path brought it there.
      if( _dbContext.GetSqlCount( autodeljob.Columns.AUTODELJOBNUM, _autoDeletionJobIsInState, jobID,
        AutoDeletionJobState.Pending ) > 0 )
      {
        return true;
      }

      // The update matches only an enabled Denied job. Held, Accepted, disabled or missing jobs
      // give false.
      return _dbContext.Execute( _resetAutoDeletionJobFromDeny, usernum, jobID ) > 0;
    }

    /// <summary>
    /// Attempts to release the specified auto deletion job's status from hold. If the auto deletion job
    /// could not be released then it is already not in the held state which means the job
    /// is no longer eligible and true is returned.
    /// </summary>
    /// <param name="jobID">ID of the auto deletion job</param>
    /// <param name="usernum">User Num of the user releasing the job.</param>
    /// <returns>true if the auto deletion job was successfully released OR the auto deletion job is no longer 
    /// eligible to be changed stats. false otherwise.</returns>
    public bool ReleaseAutoDeletionJobHold( long jobID, long usernum )
    {
      // Uses the same Pending shortcut as ResetAutoDeletionJobFromDeny, so a job released by the
      // time-based bulk release also reports success here.
      if( _dbContext.GetSqlCount( autodeljob.Columns.AUTODELJOBNUM, _autoDeletionJobIsInState, jobID,
        AutoDeletionJobState.Pending ) > 0 )
      {
        return true;
      }

      // Only an enabled Held job moves to Pending. Its HOLDUNTIL value stays in the row, and the
      // acting user replaces USERNUM.
      return _dbContext.Execute( _releaseAutoDeletionJobHold, usernum, jobID ) > 0;
    }

    /// <summary>
    /// Attempts to release all jobs specified in the AutoDeletionJob table that are on hold whose hold time is
    /// equal to or before the given releaseTime value. 
    /// If no such jobs exist zero is returned.
    /// </summary>
    /// <param name="releaseTime">A date/time value used as a threshold for releasing jobs.</param>
    /// <returns>The number of jobs that were released.</returns>
    public long ReleaseJobHoldsIfReleaseTimeMet( DateTime releaseTime )
    {
      // Returns the number of rows the bulk release changed, which is 0 when no enabled held job
      // has reached its time.
      return _dbContext.Execute( _releaseJobsHoldsWhereReleaseTimeMet, releaseTime );
    }

    /// <summary>
    /// Marks the PhysicalPlatter referenced by the given path as deleted.
    /// </summary>
    /// <param name="diskgroup">diskgroup number</param>
    /// <param name="logicalplatter">logical platter number</param>
    /// <param name="physicalplatter">physical platter number</param>
    /// <returns>true if update was successful, false otherwise</returns>
    public bool MarkPlatterAsDeleted( long diskgroup, long logicalplatter, long physicalplatter )
    {
      // Arguments bind to disk group, logical and physical platter in that order. Besides
      // PLATTERDELETED, the statement also clears the created, backup-queue and delete-queue
      // flags.
      long result = _dbContext.Execute( _updatePhysicalPlatterMarkAsDeleted, diskgroup, logicalplatter, physicalplatter );
      // False when no platter row matches all three numbers.
      return result > 0;
    }

    /// <summary>
    /// Marks the PhysicalPlatter referenced by the given path as removed from the delete queue.
    /// </summary>
    /// <param name="diskgroup">diskgroup number</param>
    /// <param name="logicalplatter">logical platter number</param>
    /// <param name="physicalplatter">physical platter number</param>
    /// <returns>true if update was successful, false otherwise</returns>
    public bool RemovePlatterFromDeleteQueue( long diskgroup, long logicalplatter, long physicalplatter )
    {
      // Same key order as MarkPlatterAsDeleted, but only ONDELETEQUEUE changes. False means no
      // platter row matched, which CreateDeletionJobForPlatterOnDeleteQueue treats as a reason not
      // to commit.
      long result = _dbContext.Execute( _removePhysicalPlatterFromDeleteQueue, diskgroup, logicalplatter, physicalplatter );
      return result > 0;
    }

    #endregion Deletion Info

    #region Task configuration

    /// <summary>
    /// Saves the AutoDeletion task configuration given the task ID. If the configuration exists
    /// it will be updated otherwise the configuration will be created and then saved.
    /// </summary>
    /// <param name="taskID">Task ID of the scheduled task that the configuration is associated with.</param>
    /// <param name="taskConfig">Configuration to save</param>
    /// <returns>true if the configuration was updated or created. false otherwise</returns>
    public bool SetAutoDeletionTaskConfiguration( long taskID, ISchedulerTaskConfiguration taskConfig )
    {
      // The explicit cast throws InvalidCastException when the configuration passed is an
      // ISchedulerTaskConfiguration of another type. The Parallelism and Flags read below come
      // from this cast object.
      var config = (AutoDeletionTaskConfiguration)taskConfig;
      // Reads the current row first, because the null check that follows chooses between insert
      // and update.
      var configFromDb = GetAutoDeletionTaskConfiguration( taskID );
      // if the config from the db is null then the configuration did not yet exist
      // so insert the new one
      if( configFromDb == null )
      {
        // The new autodeltask row is keyed by the task ID and carries the parallelism and flags
        // from the configuration passed in.
        var dbConfig = new autodeltask();
        dbConfig.schedtasknum = taskID;
        dbConfig.parallelism = config.Parallelism;
        dbConfig.flags = config.Flags;
        // The Insert result is returned directly as the method's success flag.
        return _dbContext.Insert( dbConfig );
      }

      // else the configuration exists so update the db version
      return _dbContext.Execute( _updateAutoDelTaskConfigurationByIdQuery,
               config.Parallelism,
               config.Flags,
               taskID ) > 0;
        
    }

    /// <summary>
    /// Deletes the AutoDeletion task configuration given the task ID. 
    /// </summary>
    /// <param name="taskID">Task ID of the scheduled task that the configuration is associated with.</param>
    /// <returns>true if the configuration was deleted.false otherwise</returns>
    public bool DeleteAutoDeletionTaskConfiguration( long taskID )
    {
      // Returns false when no configuration row existed for the task ID, so deleting twice returns
      // true and then false.
      return _dbContext.Execute( _deleteAutoDelTaskConfigurationByIdQuery, taskID ) > 0;
    }

    #endregion Task configuration

    /// <summary>
    /// Retrieves the list of active physical platter model for given LP.
    /// </summary>
    /// <param name="diskgroupnum">diskgroup number</param>
    /// <param name="logicalplatternum">LP number</param>
    public List<PhysicalPlatter> GetActivePhysicalPlatters( long diskgroupnum, long logicalplatternum )
    => _dbContext.Execute( _getActivePhysicalPlatters, diskgroupnum, logicalplatternum )
                 .Select( ado => new PhysicalPlatter( ado.GetDataObject<Schema.physicalplatter>() ) ).ToList();

    /// <summary>
    /// Retrieves possible closable physical platter model before the provided date with the provided number of active physical platters sorted in descending order.
    /// </summary>
    /// <param name="diskgroupnum">Diskgroup number</param>
    /// <param name="logicalplatternumstart">Lower bound for logical platter number</param>
    /// <param name="logicalplatternumend">Upper bound for logical platter number</param>
    /// <param name="physicalplatternum">Phyiscal platter number</param>
    /// <param name="closedTime">Check closed time to see if it respects the threshold</param>
    public List<PhysicalPlatter> GetClosablePlattersBeforeDate(
      long diskgroupnum, long logicalplatternumstart, long logicalplatternumend, long physicalplatternum,
      DateTime closedTime )
    {
      // The query that follows binds the disk group twice (once for the physical table, once for
      // the logical table), the lower bound, the upper bound plus one, and the physical platter
      // number. It returns rows in ascending logical platter order. The extra logical platter past
      // the range provides the promote time of the platter that follows the last one in range.
      // This list stays empty on both the early-return and not-found paths.
      var platters = new List<PhysicalPlatter>();
      // Query for Physical Platter and Logical Platters, then returns Results
      var results = _dbContext.Execute( _getPhysicalJoinLogicalPlatters, diskgroupnum, diskgroupnum, logicalplatternumstart, (logicalplatternumend + 1), physicalplatternum );
      // At least two rows are needed because each candidate is judged by the row after it; a
      // single row has no successor to compare.
      if( results.Count() < 2 )
      {
        return platters;
      }

      // iterate through Results in reverse
      // find the last Logical Platter that has a promote time at or before the provided time.
      bool found = false;
      // Declared outside the loop so its final value survives. It ends as the index of the first
      // qualifying row found from the end, or as -1 when the loop runs out.
      int resultIndex;
      // Walks from the second-to-last row down to the first, checking the promote time of the row
      // after each one. Worked case: range 5..7 gives rows for logical platters 5, 6, 7 and 8.
      // With closedTime between the promote times of 7 and 8, index 2 checks platter 8 (too late),
      // then index 1 checks platter 7 (in time) and the loop stops with resultIndex 1.
      for( resultIndex = results.Count() - 2; resultIndex >= 0; resultIndex-- )
      {
        // The row at resultIndex + 1 is the successor, so a platter qualifies by the promote time
        // of the next logical platter, not by its own.
        if( results.ElementAt( resultIndex + 1 ).GetDataObject<Schema.logicalplatter>().promotetime <= closedTime )
        {
          // Stopping at the first hit from the end picks the highest qualifying row. Every row
          // before it is included by the Take below, without being checked one by one.
          found = true;
          break;
        }
      }

      // Converts the stopping index into a row count. In the example, resultIndex 1 becomes 2, so
      // the first two rows (platters 5 and 6) are taken. When nothing was found, resultIndex is -1
      // and this becomes 0.
      int lastPromoteTimeBeforeClosedTime = resultIndex + 1; // index into the result list not the index of the logical platter number
      // If no successor was promoted by closedTime, no platter qualifies and the empty list is
      // returned.
      if( found )
      {
        // Take the first lastPromoteTimeBeforeClosedTime number of physical platters and then filter by those 
        // that have been created and not deleted
        platters.AddRange(
          results.Take( lastPromoteTimeBeforeClosedTime )
                 .Select(
                   ado => new PhysicalPlatter( ado.GetDataObject<Schema.physicalplatter>() ) ) );
        // Filtering happens in memory after the Take, so a deleted or uncreated platter still
        // counts toward the taken rows before it is removed. The list keeps the query's ascending
        // logical platter order.
        platters.RemoveAll( platter => platter.PlatterDeleted || !platter.PlatterCreated );
      }

      return platters;
    }

    /// <summary>
    /// Gets a count of all physical platters associated with the given diskgroup and
    /// logical platter that have both been created (they exist) and are not considered
    /// deleted.
    /// </summary>
    /// <param name="diskgroup">diskgroup number</param>
    /// <param name="logicalplatter">logical platter number</param>
    /// <returns>A count of all active physical platters, as described above.</returns>
    public long GetActivePhysicalPlattersCount( long diskgroup, long logicalplatter )
    {
      // Parameters bind as disk group, then logical platter. The count covers the same set that
      // GetActivePhysicalPlatters lists.
      return _dbContext.GetSqlCount( physicalplatter.Columns.PHYSICALPLATTERNUM, _getActivePhysicalPlattersCount, diskgroup,
        logicalplatter );
    }

    /// <summary>
    /// Inserts a given AutoDeletionJob into the AutoDeletionJob table.
    /// </summary>
    /// <param name="job">The AutoDeletionJob to insert.</param>
    public bool InsertAutoDeletionJob( AutoDeletionJob job )
    {
      // Hands the model straight to the context's Insert and makes no duplicate check here;
      // AutoDeletionJobExistsForPhysicalPlatter provides that check separately.
      return _dbContext.Insert( job );
    }

    /// <summary>
    /// Returns all platters marked as queued for deletion.
    /// </summary>
    public IEnumerable<PhysicalPlatter> GetPhysicalPlattersOnDeleteQueue()
    {
      // The LINQ Select is deferred, so PhysicalPlatter models are built as the caller enumerates.
      // Only platters queued for deletion that are created and not yet deleted are included.
      return _dbContext.Execute( _getPhysicalPlattersOnDeleteQueue )
                       .Select( ado => new PhysicalPlatter( ado.GetDataObject<Schema.physicalplatter>() ) );
    }

    /// <summary>
    /// Checks if a deletion job exists for the provided platter.
    /// </summary>
    /// <param name="platter">Platter to verify job existence</param>
    public bool AutoDeletionJobExistsForPhysicalPlatter( PhysicalPlatter platter )
    {
      // Binds the platter's DiskgroupId, LogicalPlatterId and ID to the three job key columns. A
      // job in any state, enabled or disabled, makes this true.
      return _dbContext.GetSqlCount( AutoDelJob.Columns.AUTODELJOBNUM, _doesAutoDeletionJobExistForPhysicalPlatter,
        platter.DiskgroupId,
        platter.LogicalPlatterId, platter.ID ) > 0;
    }

    /// <summary>
    /// Transactionally creates a new deletion job for the provided physical platter,
    /// and removes that physical platter from the deletion queue.
    /// </summary>
    /// <param name="platter">The physical platter the job is being made for</param>
    public bool CreateDeletionJobForPlatterOnDeleteQueue( PhysicalPlatter platter )
    {
      // Refuses, without touching the database, a platter whose model does not have OnDeleteQueue
      // equal to 1. The check uses the model's value, not a fresh read of the row.
      if( platter.OnDeleteQueue != 1 )
      {
        return false;
      }

      // Job insert and queue removal share one transaction, so a commit happens only when the job
      // row exists and the queue flag is cleared together.
      using( DatabaseTransaction transaction = _dbContext.BeginTransaction() )
      {
        // The new job's platter keys come from the model passed in.
        var deletionJob = new AutoDeletionJob( platter );
        // If the insert fails, the queue flag stays set and nothing is committed, so the platter
        // is still listed by GetPhysicalPlattersOnDeleteQueue.
        if( !_dbContext.Insert( deletionJob ) )
        {
          return false;
        }

        // RemovePlatterFromDeleteQueue returns false when no platter row matched the three keys.
        // Returning here skips the commit of the job inserted above.
        if( !RemovePlatterFromDeleteQueue( platter.DiskgroupId, platter.LogicalPlatterId, platter.ID ) )
        {
          return false;
        }

        // Reached only after both the insert and the queue removal have succeeded.
        transaction.Commit();
      }

      return true;
    }

    /// <summary>
    /// Determines if the provided platter has a pending DG encryption migration job.
    /// </summary>
    /// <param name="platter">Platter to check pending encryption migration.</param>
    public bool VolumeHasPendingEncryptionMigrationJob( PhysicalPlatter platter )
    {
      // Uses only the platter's disk group and logical platter numbers, so every physical platter
      // of one logical platter gets the same answer.
      return VolumeHasPendingEncryptionMigrationJob( platter.DiskgroupId, platter.LogicalPlatterId );
    }

    /// <summary>
    /// Determines if the provided platter has a pending DG encryption migration job.
    /// </summary>
    /// <param name="diskgroupnum">Diskgroup number of platter.</param>
    /// <param name="logicalplatternum">LogicalPlatter number of platter.</param>
    public bool VolumeHasPendingEncryptionMigrationJob( long diskgroupnum, long logicalplatternum )
    {
      // True when at least one incomplete migration job exists for the disk group and logical
      // platter.
      return _dbContext.GetSqlCount( dgencrmigrationjob.Columns.DGMIGRATIONJOBNUM, _volumeHasPendingEncryptionMigrationJob,
        diskgroupnum, logicalplatternum ) > 0;
    }

    /// <summary>
    /// The result is true when at least one row is returned.
    /// </summary>
    public bool FilesReferencingPlatter( PhysicalPlatter platter )
    => _dbContext.Execute( _filesReferencingPlatter,
      platter.DiskgroupId,
      platter.LogicalPlatterId ).Any();

    /// <summary>
    /// Counts distinct file paths on one logical platter through GetSqlDistinctCount. Example:
    /// three pages of one file plus one page of another give 2.
    /// </summary>
    public long FileCountOnPlatter( long diskgroupnum, long logicalplatternum )
    => _dbContext.GetSqlDistinctCount( ItemDataPage.Columns.FILEPATH, _fileCountOnPlatter, diskgroupnum, logicalplatternum );

    /// <summary>
    /// Counts the same enabled, Accepted jobs that GetRunnableAutoDeletionJobs returns, without
    /// loading them.
    /// </summary>
    public long GetRunnablePlatterDeletionJobCount()
    => _dbContext.GetSqlCount( AutoDelJob.Columns.AUTODELJOBNUM, _selectRunnablePlatterDeletionJobCount );

    /// <summary>
    /// Returns how many created, non-deleted platters with MAXLOGICALPLATTER 0 on one logical
    /// platter still have no deletion job, computed as one count minus another.
    /// </summary>
    public long GetCountNonQueuedDeletionInfinitePlatters( long diskgroupnum, long logicalplatternum )
    {
      // First count: every such platter, whether or not it has a job.
      var numberOfMaxLogicalPlatters = _dbContext.GetSqlCount(
        Schema.physicalplatter.Columns.PHYSICALPLATTERNUM,
        _nonDeletedInfinitePlatters,
        diskgroupnum,
        logicalplatternum );

      // Second count: the same platters joined to autodeljob, so only platters with a job are
      // counted, and each matching job row adds one.
      var numPendingPlatters = _dbContext.GetSqlCount(
       Schema.physicalplatter.Columns.PHYSICALPLATTERNUM,
       _infinitePlattersPendingDeletionCount,
       diskgroupnum,
       logicalplatternum );

      // Example: 4 matching platters, 1 of which already has a job, gives 4 - 1 = 3.
      return numberOfMaxLogicalPlatters - numPendingPlatters;
    }


    /// <summary>
    /// Returns a list of AutoDeletionJobHistory models and their last used drive values as a tuple that 
    /// have IDs in the given IDs collection. The collection is not deduplicated.
    /// </summary>
    /// <param name="historyNums">The IDs to use to get the model values</param>
    /// <returns>A list of tuple objects where the first tuple item is a AutoDeletionJobHistory model and
    /// the second tuple item is the physical platter's last used drive value. There is no dedpulication
    /// of values so it is possible to have duplicate model entries.</returns>
    public List<Tuple<AutoDeletionJobHistoryModel, string>> GetAutoDeletionJobHistoryModelsWithLastUsedDriveByIDs(
      IEnumerable<long> historyNums )
    {
      // The IDs are bound to the query's IN placeholder through an InClauseList. The inner joins
      // to diskgroup and physicalplatter leave out any history whose disk group or platter row is
      // missing; the user join is a left outer join.
      var queryResults = _dbContext.Execute( _getAutoDelJobHistoriesByIDs,
        new InClauseList( historyNums ) );
      var results = new List<Tuple<AutoDeletionJobHistoryModel, string>>();

      foreach( var resultObj in queryResults )
      {
        // Wraps the history row so its typed properties can fill the model below.
        var autoDeleteJobHistory =
          new AutoDeletionJobHistory( resultObj.GetDataObject<Schema.autodeljobhistory>() );
        // The disk group row is converted to the Diskgroup model, which is read only for its Name.
        var diskGroup =
          resultObj.GetDataObject<Schema.diskgroup>().As<Schema.diskgroup, Diskgroup>();
        // The user row is used as is; only its username is read below.
        var user = resultObj.GetDataObject<Schema.useraccount>();
        // The physical platter is converted only to read LastUsedDrive for the second tuple item.
        var physicalPlatter =
          resultObj.GetDataObject<Schema.physicalplatter>().As<Schema.physicalplatter, PhysicalPlatter>();

        // RuleName stays an empty string because this query joins no rule table. RuleNumber still
        // carries the number stored in the history row, and ApprovedBy keeps the raw user number
        // next to the joined name.
        var model = new AutoDeletionJobHistoryModel
        {
            ApprovedBy = autoDeleteJobHistory.ApprovedBy,
            ApprovedByUsername = user.username,
            DiskGroup = autoDeleteJobHistory.DiskGroup,
            DiskGroupName = diskGroup.Name,
            JobHistoryNumber = autoDeleteJobHistory.JobHistoryNumber,
            LogicalPlatter = autoDeleteJobHistory.LogicalPlatter,
            PhysicalPlatter = autoDeleteJobHistory.PhysicalPlatter,
            RuleName = "",
            RuleNumber = autoDeleteJobHistory.RuleNumber,
            TimeFinished = autoDeleteJobHistory.TimeFinished,
            TimeQueued = autoDeleteJobHistory.TimeQueued
         };
         // Pairs each model with its platter's last used drive, in the order the query returned
         // the rows.
         results.Add( Tuple.Create( model, physicalPlatter.LastUsedDrive ) );
      }


      // Returns an empty list when no history row survived the joins.
      return results;
    }
  }
}
