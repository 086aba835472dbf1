/*
 * Runs the administrative correction-task search. It inner-joins chtcorrection rows to their chart
 * rows, filters them by the caller's search fields, and returns a capped list together with a full
 * match count. GetCorrectionTasksAdministration builds the join and then adds constraints from the
 * shared base helpers in a fixed order. It then runs two queries on one DataOperation: first a
 * count of distinct correction numbers, then the list limited by MaxResultsAllowed. The join
 * tables are instance fields built once per object, so the column references made in the
 * constructor and in each query point at the same JoinTable instances.
 */
using System;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using System.Collections.Generic;
using System.Linq;
using Schema = FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class CorrectionsSearchDataAccess : SearchDataAccessBase
    {
        protected override bool CanSearch
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// One JoinTable per schema table, kept for the object's lifetime. The chart, chtextension,
        /// diagnosis, medprocedure and consltphysacc instances are handed to
        /// GetSearchFieldConstraints, so the constraints it builds refer to these same objects.
        /// </summary>
        private JoinTable _chtcorrectionJoinTable = new JoinTable(typeof(Schema.chtcorrection));
        private JoinTable _chartJoinTable = new JoinTable(typeof(Schema.chart));
        private JoinTable _chtextensionJoinTable = new JoinTable(typeof(Schema.chtextension));
        private JoinTable _diagnosisJoinTable = new JoinTable(typeof(Schema.diagnosis));
        private JoinTable _medprocedureJoinTable = new JoinTable(typeof(Schema.medprocedure));
        private JoinTable _consltphysaccJoinTable = new JoinTable(typeof(Schema.consltphysacc));

        /// <summary>
        /// Chart columns added to every correction result row. It is filled in the constructor
        /// because a C# field initializer cannot read another instance field such as
        /// _chartJoinTable.
        /// </summary>
        private JoinColumn[] _chartColumns;

        public CorrectionsSearchDataAccess(Session session) : base(session)
        {
            _chartColumns = new JoinColumn[] { _chartJoinTable[Schema.chart.Columns.CHTIDNUMBER],
                                               _chartJoinTable[Schema.chart.Columns.FACILITYNUM],
                                               _chartJoinTable[Schema.chart.Columns.MEDRECNUMBER],
                                               _chartJoinTable[Schema.chart.Columns.MPINUMBER],
                                               _chartJoinTable[Schema.chart.Columns.PTFIRSTNAME],
                                               _chartJoinTable[Schema.chart.Columns.PTLASTNAME],
                                               _chartJoinTable[Schema.chart.Columns.ADMITDATE],
                                               _chartJoinTable[Schema.chart.Columns.DISCHARGEDATE] 
                                             };
        }

        #region DataCollection APIs
        /// <summary>
        /// Returns at most MaxResultsAllowed correction rows that match fields. actualResultsCount
        /// receives the number of distinct CHTCORRECTIONNUM values for the same join and where
        /// clause, so a caller can tell when the list was cut short. Absent search fields add no
        /// constraint, except status, which falls back to a default pair.
        /// </summary>
        internal CorrectionTaskList GetCorrectionTasksAdministration(IEnumerable<SearchField> fields, out long actualResultsCount)
        {
            // Becomes true only when the chartxitemdata join below is added. It then makes both
            // the count query and the list query distinct.
            bool useDistinct = false;

            JoinTable jChartxItemData = new JoinTable(typeof(Schema.chartxitemdata));

            // This is an inner join, so a correction without a matching chart row is dropped from
            // both the list and the count.
            Join join = new Join(_chtcorrectionJoinTable, _chartJoinTable, JoinType.Inner);
            join.AddSelectColumns(_chtcorrectionJoinTable.Columns);
            join.Condition.Add(_chtcorrectionJoinTable[Schema.chart.Columns.CHTNUM], _chartJoinTable[Schema.chtcorrection.Columns.CHTNUM]);

            //select all chart columns
            join.AddSelectColumns(_chartColumns);

            //get search fields for chart
            var field = fields.GetSubsetHasValue<BooleanField>(ChartMetaDataType.IsExternalChart).FirstOrDefault();

            // Only a true IsExternalChart value narrows the search. A false or absent field leaves
            // charts unrestricted on this point.
            if (field != null && field.Value)
            {
                join = getChartxItemDataJoin(join, _chartJoinTable, jChartxItemData);
                useDistinct = true;
            }

            // The base helper turns the chart-level search fields into the starting where clause.
            // Each correction-specific constraint below is ANDed onto it.
            JoinWhereClause joinWhereClause = GetSearchFieldConstraints(fields, _chartJoinTable, _chtextensionJoinTable,
                                                                        _diagnosisJoinTable,
                                                                        _medprocedureJoinTable,
                                                                        _consltphysaccJoinTable);

            //add physician constraint
            OptionField physField = fields.GetSubsetHasValue<OptionField>(ChartMetaDataType.PhysicianNum).FirstOrDefault();
            // A physician matches as either primary or secondary. The two comparisons are ORed
            // inside their own clause, and that clause is ANDed to the rest. For example,
            // physician 42 finds rows where PRIMARYPHYSNUM = 42 or SECONDARYPHYSNUM = 42.
            if (physField != null && physField.Value != null)
            {
                JoinWhereClause innerWhere = new JoinWhereClause();
                innerWhere.Add(_chtcorrectionJoinTable[Schema.chtcorrection.Columns.PRIMARYPHYSNUM], physField.Value.Value, Connector.Or);
                innerWhere.Add(_chtcorrectionJoinTable[Schema.chtcorrection.Columns.SECONDARYPHYSNUM], physField.Value.Value, Connector.Or);
                joinWhereClause.Add(innerWhere, Connector.And);
            }

            //add assigned user constraint
            OptionField assignedUser = fields.GetSubsetHasValue<OptionField>(ChartMetaDataType.AssignedUserNum).FirstOrDefault();
            if (assignedUser != null && assignedUser.Value != null)
            {
                JoinWhereClause innerWhere = new JoinWhereClause();
                // The USERASSIGNED comparison is built inside its own clause before being ANDed
                // in, so it cannot be ORed with earlier constraints.
                addDropDownValueConstraint(innerWhere, _chtcorrectionJoinTable[Schema.chtcorrection.Columns.USERASSIGNED], assignedUser.Value.Value);
                joinWhereClause.Add(innerWhere, Connector.And);
            }

            //added date created field
            addDateRangeFieldConstraint(joinWhereClause, fields, ChartMetaDataType.DateCreatedRange, _chtcorrectionJoinTable[Schema.chtcorrection.Columns.DATECREATED]);
            //add status field
            var statusField = fields.GetSubsetHasValue<OptionField>(ChartMetaDataType.CorrectionStatus).FirstOrDefault();
            // If a status was chosen, that status alone filters the rows. If none was chosen, the
            // else branch limits rows to status 2 or Pending, so an empty status field does not
            // return every status.
            if (statusField != null && statusField.Value != null)
            {
                addOptionFieldConstraint(joinWhereClause, fields, ChartMetaDataType.CorrectionStatus, _chtcorrectionJoinTable[Schema.chtcorrection.Columns.STATUS]);
            }
            else
            {
                JoinWhereClause innerWhere = new JoinWhereClause();
                innerWhere.Add(_chtcorrectionJoinTable[Schema.chtcorrection.Columns.STATUS], 2L, Connector.Or);
                innerWhere.Add(_chtcorrectionJoinTable[Schema.chtcorrection.Columns.STATUS], (long)DeficiencyStatus.Pending, Connector.Or);
                joinWhereClause.Add(innerWhere, Connector.And);
            }
            //added correction type field
            addOptionFieldConstraint(joinWhereClause, fields, ChartMetaDataType.CorrectionRequestType, _chtcorrectionJoinTable[Schema.chtcorrection.Columns.REQUESTTYPE]);
            //add item type field
            addOptionFieldConstraint(joinWhereClause, fields, ChartMetaDataType.CorrectionDocument, _chtcorrectionJoinTable[Schema.chtcorrection.Columns.ITEMTYPENUM]);

            // One DataOperation, with one distinct setting, runs both the count and the list, so
            // the two describe the same row set.
            DataOperation dataOp = this.NewDataOperation();
            dataOp.UseDistinct = useDistinct;

            actualResultsCount = dataOp.SelectDistinctCount(join, joinWhereClause, _chtcorrectionJoinTable, Schema.chtcorrection.Columns.CHTCORRECTIONNUM);

            // No order clause is passed, unlike the deficiency searches, which sort by date added.
            return dataOp.SelectList<CorrectionTaskList>(join, joinWhereClause, null, MaxResultsAllowed);
        }

        #endregion

        #region Session APIs
        /// <summary>
        /// Hands this object's Session to the attached state. When Session is null,
        /// obj.SessionObject is left as it was.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (Session != null)
                obj.SessionObject = Session;
        }
        #endregion
    }
}
