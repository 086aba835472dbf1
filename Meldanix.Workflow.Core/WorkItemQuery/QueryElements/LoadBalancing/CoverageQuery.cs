/*
 * Builds the coverage part of a work-item queue query, meaning extra SQL joins plus an OR
 * alternative in the WHERE clause. The alternative admits items whose user is related to the
 * queried assignee as manager, ad hoc manager, assistant or role peer, while that user has time
 * off spanning the current moment or, for calendar coverage, has a calendar but no entry spanning
 * it. The constructor validates the strategy and picks one or two alias/column pairs that identify
 * the item's user. From appends the joins to the shared QueryGeneratorState builder, and Where
 * appends a predicate over the aliases ur, uxr, uto, uc and ce, so From must be emitted first.
 * Both methods add nothing when neither load-balance nor ownership coverage is enabled.
 */
using System;
using System.Text;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Types;
using Meldanix.Workflow.Core.WorkflowTablesQuery;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.WorkItemQuery;

namespace Meldanix.Workflow.Core.WorkItemQuery.QueryElements.LoadBalancing
{
    /// <summary>
    /// Holds no mutable state after construction, so From and Where can be called on the same
    /// instance for one query without interfering.
    /// </summary>
    class CoverageQuery
    {
        private readonly ISession _session;
        private readonly IQueueQueryStrategy _queueQueryStrategy;
        /// <summary>
        /// Can only become true when the strategy is a UnityQueueQueryStrategy; for any other
        /// strategy it stays false, whatever the strategy reports.
        /// </summary>
        private readonly bool _ownershipCoverage;
        /// <summary>
        /// Copied from ValidLBCoverage; together with _ownershipCoverage it decides whether From
        /// and Where emit anything.
        /// </summary>
        private readonly bool _lbCoverage;

        public CoverageQuery(ISession session, IQueueQueryStrategy strategy)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(strategy, nameof(strategy));

            // The match-keyword and member-type checks only apply without ownership coverage. With
            // ownership coverage, any load-balance type or member type is accepted.
            if (!strategy.OwnershipCoverage)
            {
                if (strategy.LoadBalanceType == LoadBalanceType.MatchKeyword)
                {
                    throw new ArgumentException("Coverage queries are not supported for match keyword to user name");
                }

                if (strategy.LoadBalanceMemberType != LoadBalanceMemberType.User)
                {
                    throw new ArgumentException("Coverage queries are only supported for load balancing by users");
                }
            }

            _queueQueryStrategy = strategy;
            _session = session;
            _lbCoverage = _queueQueryStrategy.ValidLBCoverage;

            _ownershipCoverage = false;
            // For Unity strategies the join columns come from the shared table metadata. With both
            // coverages, the primary pair is the load-balancing assignee and the second pair is
            // the main table owner, and the generated SQL ORs the two so either user can match.
            if (_queueQueryStrategy is UnityQueueQueryStrategy)
            {
                _ownershipCoverage = _queueQueryStrategy.OwnershipCoverage;     

                if (_lbCoverage)
                {
                    JoinTableAlias = UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.TableAlias;
                    JoinTableColumnName = UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.AssigneeIdColumnName;
                    if (_ownershipCoverage)
                    {
                        SecondJoinTableAlias = UnityWorkflowTablesQueryMeta.MainTableInfo.TableAlias;
                        SecondJoinTableColumnName = UnityWorkflowTablesQueryMeta.MainTableInfo.OwnerNumColumnName;
                    }
                }
                else if(_ownershipCoverage)
                {
                    JoinTableAlias = UnityWorkflowTablesQueryMeta.MainTableInfo.TableAlias;
                    JoinTableColumnName = UnityWorkflowTablesQueryMeta.MainTableInfo.OwnerNumColumnName;
                }
                else
                {
                    // Neither coverage applies, so the join properties stay null; From and Where
                    // return early in this state and never read them.
                    return;
                }
            }
            else if (_queueQueryStrategy.LoadBalanceType == LoadBalanceType.Unassigned)
            {
                // With Unassigned load balancing, the item's user is read from the ilcxu alias
                // rather than itlc.
                JoinTableAlias = "ilcxu";
                JoinTableColumnName = "usernum";
            }
            else
            {
                JoinTableAlias = "itlc";
                JoinTableColumnName = "assignedtouser";
            }
        }

        protected string JoinTableAlias { get; }
        protected string JoinTableColumnName { get;  }

        /// <summary>
        /// Only set when both Unity coverages are on. Every reference to it in From sits behind the
        /// _lbCoverage &amp;&amp; _ownershipCoverage check.
        /// </summary>
        protected string SecondJoinTableAlias { get; }
        protected string SecondJoinTableColumnName { get; }

        /// <summary>
        /// Appends joins only, with values inlined through AppendFormat rather than as parameters.
        /// The ur, uxr and uto joins are LEFT OUTER so unrelated items keep their rows, and Where
        /// then tests the joined columns.
        /// </summary>
        public void From(QueryGeneratorState queryState)
        {
            Guard.DoNotVerify(queryState);

            if (!_lbCoverage && !_ownershipCoverage)
            {
                return;
            }

            // Read once so the calendar minute-of-week below uses a single instant. Where reads
            // the data source time again on its own.
            DateTime dateTime = DataSource.GetDataSourceTime(_session.DataSourceName);
            // result collects the org-chart filter separately because it must be spliced inside
            // the userrelationship ON clause, while the lcxorgchart join it depends on goes
            // straight to the builder ahead of that join.
            StringBuilder result = new StringBuilder(), userTimeOffString = new StringBuilder();

            //Handle Institutional UserName coverage through the orgcharts
            if (WorkflowUtils.IsInstitutionalSuperUser((Meldanix.Core.User)_session.User))
            {
                // If there is a life cycle specified for institutional coverage then we need to force it into the 
                // user relationship join so it causes an actual join on an existing orgchart for the life cycle   
                if (_queueQueryStrategy.CoveredByManager || _queueQueryStrategy.CoveredByAssistant)
                {
                    // Emitted before the userrelationship join so that the lcxoc alias exists when
                    // result refers to it. It is only emitted when a relationship join will
                    // follow.
                    queryState.Builder.AppendFormat(" JOIN dranerel.lcxorgchart lcxoc ON (lcxoc.lcnum = {0})",
                    _queueQueryStrategy.CoverageInstitutionalSuperUserLifeCycleId);

                    result.Append(" ur.orgchartnum = lcxoc.orgchartnum AND");
                }
            }
            else  //User OrgChart coverage
            {
                // Non-institutional users are limited to relationships in the strategy's own org
                // chart. For example, OrgChartID 12 yields " ur.orgchartnum = 12 AND".
                result.AppendFormat(" ur.orgchartnum = {0} AND", _queueQueryStrategy.OrgChartID);
            }

            //Basic relationship join
            if (_queueQueryStrategy.CoveredByManager && _queueQueryStrategy.CoveredByAssistant)
            {
                queryState.Builder.AppendFormat(" LEFT OUTER JOIN dranerel.userrelationship ur ON ({0}", result);

                // Manager-type rows match the item's user as ur.relateduser with the assignee as
                // ur.usernum, while Assistant rows match the reverse direction. With both
                // coverages, either work-item column may supply the item's user.
                if (_lbCoverage && _ownershipCoverage)
                {
                    queryState.Builder.AppendFormat(" (( ({0}.{1} = ur.relateduser OR {2}.{3} = ur.relateduser) AND ur.usernum = {4} AND (ur.relationshiptype = {5} OR ur.relationshiptype = {6}))",
                        JoinTableAlias, JoinTableColumnName, SecondJoinTableAlias, SecondJoinTableColumnName, _queueQueryStrategy.Settings.AssigneeID,
                        Convert.ToInt64(RelationshipType.Manager), Convert.ToInt64(RelationshipType.AdHocManager));

                    queryState.Builder.AppendFormat(" OR ( ({0}.{1} = ur.usernum OR {2}.{3} = ur.usernum ) AND ur.relateduser = {4} AND ur.relationshiptype = {5} )) )",
                        JoinTableAlias, JoinTableColumnName, SecondJoinTableAlias, SecondJoinTableColumnName, _queueQueryStrategy.Settings.AssigneeID,
                        Convert.ToInt64(RelationshipType.Assistant));
                }
                else
                {
                    queryState.Builder.AppendFormat(" (({0}.{1} = ur.relateduser AND ur.usernum = {2} AND (ur.relationshiptype = {3} OR ur.relationshiptype = {4}))",
                       JoinTableAlias, JoinTableColumnName, _queueQueryStrategy.Settings.AssigneeID,
                       Convert.ToInt64(RelationshipType.Manager), Convert.ToInt64(RelationshipType.AdHocManager));

                    queryState.Builder.AppendFormat(" OR ({0}.{1} = ur.usernum AND ur.relateduser = {2} AND ur.relationshiptype = {3} )) )",
                        JoinTableAlias, JoinTableColumnName, _queueQueryStrategy.Settings.AssigneeID,
                        Convert.ToInt64(RelationshipType.Assistant));
                }

                // The time-off join is built into a separate builder and appended only after the
                // role join, because the peer branch may OR in uxr. Each form leaves exactly one
                // parenthesis open.
                userTimeOffString.AppendFormat(" LEFT OUTER JOIN dranerel.usertimeoff uto ON ((ur.relateduser = uto.usernum AND (ur.relationshiptype = {0} OR ur.relationshiptype = {1}))",
                    Convert.ToInt64(RelationshipType.Manager), Convert.ToInt64(RelationshipType.AdHocManager));
                userTimeOffString.AppendFormat(" OR (uto.usernum = ur.usernum AND ur.relationshiptype = {0})", 3); //Assistant == 3
            }
            else if(_queueQueryStrategy.CoveredByManager)
            {
                if (_lbCoverage && _ownershipCoverage)
                {
                    queryState.Builder.AppendFormat(" LEFT OUTER JOIN dranerel.userrelationship ur ON ({0} ({1}.{2} = ur.relateduser OR {3}.{4} = ur.relateduser)  ",
                        result, JoinTableAlias, JoinTableColumnName, SecondJoinTableAlias, SecondJoinTableColumnName);
                }
                else
                {
                    queryState.Builder.AppendFormat(" LEFT OUTER JOIN dranerel.userrelationship ur ON ({0} {1}.{2} = ur.relateduser ",
                        result, JoinTableAlias, JoinTableColumnName);
                }

                // Shared tail for both manager variants; it closes the ON parenthesis opened
                // above.
                queryState.Builder.AppendFormat(" AND ur.usernum = {0} AND (ur.relationshiptype = {1} OR ur.relationshiptype = {2}))",
                    _queueQueryStrategy.Settings.AssigneeID, Convert.ToInt64(RelationshipType.Manager), Convert.ToInt64(RelationshipType.AdHocManager));

                // Only Manager and AdHocManager rows can be joined in this branch, so the type
                // filter used in the combined case is not needed.
                userTimeOffString.Append(" LEFT OUTER JOIN dranerel.usertimeoff uto on ((ur.relateduser = uto.usernum)");
            }
            else if (_queueQueryStrategy.CoveredByAssistant)
            {
                if (_lbCoverage && _ownershipCoverage)
                {
                    queryState.Builder.AppendFormat(" LEFT OUTER JOIN dranerel.userrelationship ur ON ({0} ({1}.{2} = ur.usernum OR {3}.{4} = ur.usernum) ",
                        result, JoinTableAlias, JoinTableColumnName, SecondJoinTableAlias, SecondJoinTableColumnName);
                }
                else
                {
                    queryState.Builder.AppendFormat(" LEFT OUTER JOIN dranerel.userrelationship ur ON ({0} {1}.{2} = ur.usernum ",
                        result, JoinTableAlias, JoinTableColumnName);
                }

                queryState.Builder.AppendFormat(" AND ur.relateduser = {0} AND ur.relationshiptype = {1})",
                    _queueQueryStrategy.Settings.AssigneeID, Convert.ToInt64(RelationshipType.Assistant));

                // In assistant rows the covered user is ur.usernum, the opposite side from the
                // manager case.
                userTimeOffString.Append(" LEFT OUTER JOIN dranerel.usertimeoff uto on ((ur.usernum = uto.usernum)");
            }

            //Role join clause, by UserXRole if specified
            if (_queueQueryStrategy.CoveredByPeer)
            {
                // A positive RequiredRoleId fixes the role. Otherwise, any user-type role held by
                // both the assignee (cuxr) and the item's user (uxr) qualifies.
                if (_queueQueryStrategy.RequiredRoleId > 0)
                {
                    if (_lbCoverage && _ownershipCoverage)
                    {
                        queryState.Builder.AppendFormat(" LEFT OUTER JOIN dranerel.userxrole uxr ON ( ({0}.{1} = uxr.usernum OR {2}.{3} = uxr.usernum)",
                            JoinTableAlias, JoinTableColumnName, SecondJoinTableAlias, SecondJoinTableColumnName);
                    }
                    else
                    {
                        queryState.Builder.AppendFormat(" LEFT OUTER JOIN dranerel.userxrole uxr ON ({0}.{1} = uxr.usernum",
                        JoinTableAlias, JoinTableColumnName);
                    }

                    queryState.Builder.AppendFormat(" AND uxr.rolenum = {0}", _queueQueryStrategy.RequiredRoleId);
                    queryState.Builder.AppendFormat(" AND uxr.flags = {0})", Convert.ToInt64(Role.RoleType.User));
                }
                else  //Check two userxroles, to make sure that the relationship is populated
                {
                    // Joins every role row of the assignee. The uxr join below then only matches
                    // roles the item's user shares with it.
                    queryState.Builder.AppendFormat(" LEFT OUTER JOIN dranerel.userxrole cuxr ON (cuxr.usernum = {0})", _queueQueryStrategy.Settings.AssigneeID);

                    queryState.Builder.Append(" LEFT OUTER JOIN dranerel.userxrole uxr ON");

                    if (_lbCoverage && _ownershipCoverage)
                    {
                        queryState.Builder.AppendFormat(" ( ({0}.{1} = uxr.usernum OR {2}.{3} = uxr.usernum)",
                            JoinTableAlias, JoinTableColumnName, SecondJoinTableAlias, SecondJoinTableColumnName);
                    }
                    else
                    {
                        queryState.Builder.AppendFormat(" ({0}.{1} = uxr.usernum",
                        JoinTableAlias, JoinTableColumnName);
                    }

                    queryState.Builder.Append(" AND cuxr.rolenum = uxr.rolenum");
                    queryState.Builder.AppendFormat(" AND cuxr.flags = {0}", Convert.ToInt64(Role.RoleType.User));
                    queryState.Builder.AppendFormat(" AND uxr.flags = {0})", Convert.ToInt64(Role.RoleType.User));
                }

                // An empty builder means neither manager nor assistant coverage was set, so the
                // time-off join must be started here on uxr instead of extended with OR.
                if (userTimeOffString.Length == 0)
                {
                    userTimeOffString.Append(" LEFT OUTER JOIN dranerel.usertimeoff uto on ((uxr.usernum = uto.usernum)");
                }
                else
                {
                    userTimeOffString.Append(" OR (uto.usernum = uxr.usernum)");
                }
            }

            // Writes the accumulated time-off join and closes the one parenthesis each form of it
            // leaves open.
            queryState.Builder.AppendFormat("{0})", userTimeOffString);

            //If worklcalendar is checked then add on the availability clause
            if(_queueQueryStrategy.CoverageType == CoverageType.Calendar)
            {
                // Joins usercalendar to whichever covered-user columns exist. Managers come from
                // ur.relateduser, assistants from ur.usernum and peers from uxr.usernum, ORed
                // together when several are active.
                StringBuilder userCalendarJoinString = new StringBuilder();

                if (_queueQueryStrategy.CoveredByManager && _queueQueryStrategy.CoveredByAssistant && _queueQueryStrategy.CoveredByPeer)
                {
                    userCalendarJoinString.AppendFormat(" LEFT OUTER JOIN dranerel.usercalendar uc ON");
                    userCalendarJoinString.AppendFormat(" ((uc.usernum = ur.relateduser AND (ur.relationshiptype = {0} OR ur.relationshiptype = {1}))",
                        Convert.ToInt64(RelationshipType.Manager),
                        Convert.ToInt64(RelationshipType.AdHocManager));
                    userCalendarJoinString.AppendFormat(" OR (uc.usernum = ur.usernum and ur.relationshiptype = {0})",
                        Convert.ToInt64(RelationshipType.Assistant));
                    userCalendarJoinString.AppendFormat(" OR (uc.usernum = uxr.usernum) )");
                }
                else if (_queueQueryStrategy.CoveredByManager && _queueQueryStrategy.CoveredByAssistant)
                {
                    userCalendarJoinString.AppendFormat(" LEFT OUTER JOIN dranerel.usercalendar uc ON");
                    userCalendarJoinString.AppendFormat(" ((uc.usernum = ur.relateduser and (ur.relationshiptype = {0} OR ur.relationshiptype = {1}))",
                        Convert.ToInt64(RelationshipType.Manager),
                        Convert.ToInt64(RelationshipType.AdHocManager));
                    userCalendarJoinString.AppendFormat(" OR (uc.usernum = ur.usernum and ur.relationshiptype = {0}))",
                        Convert.ToInt64(RelationshipType.Assistant));
                }
                else if (_queueQueryStrategy.CoveredByManager && _queueQueryStrategy.CoveredByPeer)
                {
                    userCalendarJoinString.AppendFormat(" LEFT OUTER JOIN dranerel.usercalendar uc ON");
                    userCalendarJoinString.AppendFormat(" ((uc.usernum = ur.relateduser and (ur.relationshiptype = {0} OR ur.relationshiptype = {1}))",
                        Convert.ToInt64(RelationshipType.Manager),
                        Convert.ToInt64(RelationshipType.AdHocManager));
                    userCalendarJoinString.AppendFormat(" OR (uc.usernum = uxr.usernum) )");
                }
                else if (_queueQueryStrategy.CoveredByAssistant && _queueQueryStrategy.CoveredByPeer)
                {
                    userCalendarJoinString.AppendFormat(" LEFT OUTER JOIN dranerel.usercalendar uc on ((uc.usernum = uxr.usernum)");
                    userCalendarJoinString.AppendFormat(" OR (uc.usernum = ur.usernum and ur.relationshiptype = {0}) )",
                        Convert.ToInt64(RelationshipType.Assistant));
                }
                else if (_queueQueryStrategy.CoveredByManager)
                {
                    userCalendarJoinString.Append(" LEFT OUTER JOIN dranerel.usercalendar uc on (uc.usernum = ur.relateduser)");
                }
                else if (_queueQueryStrategy.CoveredByAssistant)
                {
                    userCalendarJoinString.Append(" LEFT OUTER JOIN dranerel.usercalendar uc on (uc.usernum = ur.usernum)");
                }
                else if (_queueQueryStrategy.CoveredByPeer)
                {
                    userCalendarJoinString.Append(" LEFT OUTER JOIN dranerel.usercalendar uc on (uc.usernum = uxr.usernum)");
                }

                queryState.Builder.Append(userCalendarJoinString);

                long intDayOfTheWeek = 0;

                // get the day of the week 0 = Monday
                intDayOfTheWeek = Convert.ToInt64(dateTime.DayOfWeek) + 1 - 2;
                // DayOfWeek counts Sunday as 0, so subtracting 1 maps Monday to 0, and Sunday (-1)
                // wraps to 6.
                if (intDayOfTheWeek < 0)
                    intDayOfTheWeek = intDayOfTheWeek + 7;

                // Minutes since Monday 00:00, where each day is 1440 minutes. For example,
                // Wednesday 09:30 gives 2*1440 + 9*60 + 30 = 3450.
                long minutesFromStartOfWeek = (intDayOfTheWeek * 1440) + (dateTime.Hour * 60) + dateTime.Minute;

                StringBuilder calanderEntryJoin = new StringBuilder();

                // If the user has no business calendar or no entry spanning the current minute,
                // the ce columns come back null, and Where tests exactly that.
                calanderEntryJoin.AppendFormat(" LEFT OUTER JOIN dranerel.businesscalendar bc ON (uc.workcalnum = bc.wcalnum)");
                calanderEntryJoin.AppendFormat(" LEFT OUTER JOIN dranerel.calendarentry ce ON (bc.wcalnum = ce.wcalnum");
                // Entry start and end times are shifted back by (workweekstartday-1)*1440 minutes.
                // When the shifted value is negative, the unshifted time plus
                // (8-workweekstartday)*1440 is compared instead. With workweekstartday 1 the shift
                // is zero, so a start of 3000 matches when 3000 <= 3450.
                calanderEntryJoin.AppendFormat(" AND ( (ce.wstarttime - (bc.workweekstartday-1) * 1440 >= 0 AND ce.wstarttime - (bc.workweekstartday-1) * 1440 <= {0})", minutesFromStartOfWeek);
                calanderEntryJoin.AppendFormat(" OR (ce.wstarttime - (bc.workweekstartday-1) * 1440 < 0 AND ce.wstarttime + (8 - bc.workweekstartday) * 1440  < {0}))", minutesFromStartOfWeek);
                calanderEntryJoin.AppendFormat(" AND ( (ce.wendtime - (bc.workweekstartday-1) * 1440 > {0} )", minutesFromStartOfWeek);
                calanderEntryJoin.AppendFormat(" OR (ce.wendtime - (bc.workweekstartday-1) * 1440 < 0 AND ce.wendtime + (8 - bc.workweekstartday) * 1440  > {0})) )", minutesFromStartOfWeek);

                queryState.Builder.Append(calanderEntryJoin);
            }          
        }

        /// <summary>
        /// Starts with " OR", so the caller must already have written a predicate for this
        /// alternative to extend. The aliases used here exist only after From's joins.
        /// </summary>
        public void Where(QueryGeneratorState queryState)
        {
            Guard.DoNotVerify(queryState);
            
            if (_lbCoverage || _ownershipCoverage)
            {
                queryState.Builder.AppendFormat(" OR ( ");
                // When manager coverage is on, this first writes a condition that ends in "AND",
                // which ties it to the time-off group that follows.
                BuildAdHocManagerWhereClause(queryState);

                queryState.Builder.AppendFormat(" ( ");
                BuildTimeOffWhereClause(queryState, DataSource.GetDataSourceTime(_session.DataSourceName));

                if(_queueQueryStrategy.CoverageType == CoverageType.Calendar)
                {
                    // A user who has a calendar row but no matching calendar entry counts as
                    // unavailable, just as one on time off does.
                    queryState.Builder.AppendFormat(" OR (uc.usernum is not null AND ce.wstarttime is null)");
                }

                queryState.Builder.AppendFormat(" ) ) ");
            }
        }



        /// <summary>
        /// Adds six positional "?" markers and six parameters in the same order. Reordering either
        /// side, or adding parameters elsewhere between them, would bind values to the wrong
        /// marker.
        /// </summary>
        private void BuildTimeOffWhereClause(QueryGeneratorState queryState, DateTime dateTime)
        {
            Guard.DoNotVerify(queryState);
            // Truncates to midnight so startdate and enddate compare as whole days. The time of
            // day is passed separately as minutes.
            DateTime date = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day);
            string sdate = DBUtils.GetSQLValue(OnBaseDatabase.GetOnBaseDatabaseProperties(_session.DataSourceName), date);
            // Minutes since midnight. For example, 14:05 gives 845, which is compared with
            // uto.wstarttime and uto.wendtime.
            int dateTimeMinutes = dateTime.Hour * 60 + dateTime.Minute;
            // A time-off row applies if it started on an earlier day, or starts today before now
            // or with start time 0. It must also end on a later day, or end today after now or
            // with end time 0.
            queryState.Builder.Append(" (  (uto.startdate = ? AND (uto.wstarttime < ? OR uto.wstarttime = 0) ");
            queryState.Builder.Append("OR uto.startdate < ?) AND (uto.enddate = ? AND (uto.wendtime > ? OR uto.wendtime = 0) ");
            queryState.Builder.Append("OR uto.enddate > ?) )");
            queryState.AddParameter(DataType.DateTime, date);
            queryState.AddParameter(DataType.Numeric, dateTimeMinutes);
            queryState.AddParameter(DataType.DateTime, date);
            queryState.AddParameter(DataType.DateTime, date);
            queryState.AddParameter(DataType.Numeric, dateTimeMinutes);
            queryState.AddParameter(DataType.DateTime, date);
        }
        
        /// <summary>
        /// Emits nothing unless manager coverage is on, so Where's output only contains this
        /// condition in that case.
        /// </summary>
        private void BuildAdHocManagerWhereClause(QueryGeneratorState queryState)
        {
            Guard.DoNotVerify(queryState);
            if (_queueQueryStrategy.CoveredByManager)
            {
                // Keeps a regular Manager row only when no other user holds an AdHocManager
                // relationship over the same related user. Rows of any other type pass unchanged.
                queryState.Builder.AppendFormat(
                " ( (ur.relationshiptype != {0}) OR NOT EXISTS (SELECT relateduser FROM dranerel.userrelationship WHERE (relationshiptype = {1} AND relateduser = ur.relateduser)",
                Convert.ToInt64(RelationshipType.Manager),
                Convert.ToInt64(RelationshipType.AdHocManager));
                queryState.Builder.Append(" AND usernum != ur.usernum)) AND ");
            }
        }
    }
}
