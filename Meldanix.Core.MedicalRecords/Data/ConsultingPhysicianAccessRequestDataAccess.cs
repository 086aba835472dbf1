/*
 * Loads consulting-physician access requests, joined to their chart rows, for the facilities the
 * session is authorized for, and counts them the same way. Both facility-scoped methods gather
 * authorized facility IDs and split them into in-clause groups. They run one static query per
 * group and combine the results, so a long facility list becomes several round trips.
 * Single-request and per-chart lookups build a WhereClause instead. A Session given to the
 * constructor is kept and attached to each data operation's session state.
 */
using System;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Linq;
using System.Collections.Generic;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Schema = FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class ConsultingPhysicianAccessRequestDataAccess: DataAccessBase
    {
        /// <summary>
        /// Set only by the Session constructor; it stays null when built from a data source name,
        /// so OnSessionAttach attaches nothing and the facility lookups are passed null.
        /// </summary>
        private Session _session;

        #region Constructors
        public ConsultingPhysicianAccessRequestDataAccess(string datasourceName) : base(datasourceName)
        {
        }

        public ConsultingPhysicianAccessRequestDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Puts the stored session on the session state so operations created here run under it;
        /// skipped when no session was given.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (null != _session)
            {
                obj.SessionObject = _session;
            }
        }

        internal ConsultingPhysicianAccessRequestList GetConsultingPhysicianAccessRequests()
        {
            List<long> authorizedMedicalFacilityIDs = MedicalFacility.GetAuthorizedFacilities(_session).Select(p => p.ID).ToList();

            ConsultingPhysicianAccessRequestList items = new ConsultingPhysicianAccessRequestList();
            // Each in-clause group gets its own query and its rows are appended in turn, so
            // urgency ordering holds within a group but not across groups.
            foreach (var inClause in authorizedMedicalFacilityIDs.Slice().AsInClauseList())
            {
                // The arguments after the data operation supply the query's control-system value
                // and its facility list.
                foreach (var row in _getConsultingPhysicianRequestsByFacility
                    .ExecuteList(this.NewDataOperation(), 205, inClause))
                {
                    // Each joined row carries both the request and its chart, so the request is
                    // built with its chart without a second query.
                    FenteLor.consultaccessreq req = row.GetDataObject<FenteLor.consultaccessreq>();
                    FenteLor.chart chart = row.GetDataObject<FenteLor.chart>();
                    items.Add(new ConsultingPhysicianAccessRequest(_session, req, chart));
                }
            }
            return items;
        }

        internal long GetConsultingPhysicianAccessRequestCount()
        {
            List<long> authorizedMedicalFacilityIDs = MedicalFacility.GetAuthorizedFacilities(_session).Select(p => p.ID).ToList();

            long count = 0;
            // Each group's count is added to the running total; if no groups are produced the
            // result stays 0.
            foreach (var inClause in authorizedMedicalFacilityIDs.Slice().AsInClauseList())
            {
                AggregateDataObject row = _getConsultingPhysicianRequestCountByFacility.Execute(this.NewDataOperation(), 205, inClause);
                // Value is read straight from the count result, so each group's query must return
                // a count.
                count +=  row.GetSqlCount(Schema.consultaccessreq.Columns.CHTREQUESTNUM).Value;
            }
            return count;
        }

        public ConsultingPhysicianAccessRequest FromID(long requestID)
        {
            WhereClause where = new WhereClause();
            where.Add(Schema.consultaccessreq.Columns.CHTREQUESTNUM, requestID);
            // Filters on the request number alone, and Select returns a single request built from
            // the matching row.
            return this.NewDataOperation().Select<ConsultingPhysicianAccessRequest>(where);
        }

        public ConsultingPhysicianAccessRequestList ForChart(Chart chart)
        {
            // All three conditions are joined with AND, so a request is returned only if its chart
            // number, MR number and MPI ID all match the given chart.
            WhereClause where = new WhereClause();
            where.Add(Schema.consultaccessreq.Columns.CHTNUM, chart.ID, Operator.Equal, Connector.AND);
            where.Add(Schema.consultaccessreq.Columns.MRNUM, chart.MRNumber, Operator.Equal, Connector.AND);
            where.Add(Schema.consultaccessreq.Columns.MPINUM, chart.MPIID, Operator.Equal, Connector.AND);

            return NewDataOperation().SelectList<ConsultingPhysicianAccessRequestList>(where);
        }
        #endregion


        #region Statics

        /// <summary>
        /// Selects the request columns plus every chart column, so each row can yield both objects.
        /// Rows are sorted by urgency ascending.
        /// </summary>
        private static IQuery _getConsultingPhysicianRequestsByFacility =
            Select
                .Distinct
                .Columns(
                    Schema.consultaccessreq.Columns.CHTREQUESTNUM,
                    Schema.consultaccessreq.Columns.CONSULTPHYSNUM,
                    Schema.consultaccessreq.Columns.REQUESTDATE,
                    Schema.consultaccessreq.Columns.REQUESTURGENCY,
                    Schema.consultaccessreq.Columns.CHTNUM,
                    Schema.chart.Columns.All)
                .From<FenteLor.consultaccessreq>()
                .InnerJoin<FenteLor.chart>()
                    .On.Column(Schema.consultaccessreq.Columns.CHTNUM).Equals.Column(Schema.chart.Columns.CHTNUM)
                .Where.Column(Schema.chart.Columns.MRCONTROLSYS).Equals.Value
                .And.Column(Schema.chart.Columns.FACILITYNUM).In.Values
                .OrderAscendingBy
                    .Column(Schema.consultaccessreq.Columns.REQUESTURGENCY)
                .EndQuery;

        /// <summary>
        /// Uses the same join and filters as the list query but returns only a count of request
        /// numbers, so the count matches what the list query would load.
        /// </summary>
        private static IQuery _getConsultingPhysicianRequestCountByFacility =
            Select
                .Distinct
                .Columns(
                    Schema.consultaccessreq.Columns.CHTREQUESTNUM.SQLCountOf()
                )
                .From<FenteLor.consultaccessreq>()
                .InnerJoin<FenteLor.chart>()
                    .On.Column(Schema.consultaccessreq.Columns.CHTNUM).Equals.Column(Schema.chart.Columns.CHTNUM)
                .Where.Column(Schema.chart.Columns.MRCONTROLSYS).Equals.Value
                .And.Column(Schema.chart.Columns.FACILITYNUM).In.Values
                .EndQuery;
        #endregion
    }
}
