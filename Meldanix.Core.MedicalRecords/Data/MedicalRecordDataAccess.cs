/*
 * Reads the charts of one medical record together with fields from their extension, service and
 * payor rows, and checks whether any medical record exists. Both methods run prebuilt static
 * queries on a fresh data operation. The chart query left-joins chtextension, medpayor and
 * medservice onto chart and skips charts whose VIP flag equals AllChart. A mapping callback copies
 * the joined columns onto each Chart and attaches the Session when one was supplied.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using Schema = FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    public class MedicalRecordDataAccess : DataAccessBase
    {
        
        /// <summary>
        /// Null under the string constructor; both OnSessionAttach and the chart mapping test it
        /// before assigning.
        /// </summary>
        private Session __Session;
        
        public MedicalRecordDataAccess(string datasourceName) : 
                base(datasourceName)
        {
        }
        
        public MedicalRecordDataAccess(Session session) : 
                base(session.DataSourceName)
        {
            this.__Session = session;
        }
        
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if ((this.__Session != null))
            {
                obj.SessionObject = this.__Session;
            }
        }


        internal ChartList GetChartsForMedicalRecord(long mrnum)
        {
            // mrnum fills the query's single Value slot, the MRNUM comparison; the VIP exclusion
            // is a constant built into the query.
            IEnumerable<AggregateDataObject> queryResults = _getChartsForMedicalRecordQuery.ExecuteList(this.NewDataOperation(), mrnum);
            var retVal = new ChartList();
            queryResults.Action(dataRow =>
            {
                // Each aggregate row becomes a Chart from its chart columns, and the callback then
                // fills the fields that come from the joined tables.
                retVal.Add(dataRow.As<chart, Chart>((a, c) =>
                {
                    // Every join is a left outer join, so a chart comes back even when it has no
                    // extension, payor or service row.
                    Schema.chtextension chtExt = a.GetDataObject<Schema.chtextension>();
                    c.PatientDisposition = chtExt.chtdisposition;
                    c.TotalCharges = chtExt.totalcharges;
                    c.FinancialClass = chtExt.financialclass;
                    c.AdmitSource = chtExt.admitsrc; 
                    c.PrimaryCarePhysicianID = chtExt.primcarephysnum;
                    c.ReferringPhysicianID = chtExt.referphysnum;
                    c.MedServiceID = chtExt.medservicenum;
                    c.MedPayorID = chtExt.medpayornum;
                    c.Room = chtExt.ptroom;
                    // The descriptions come from lookup rows reached through the extension's
                    // MEDSERVICENUM and MEDPAYORNUM.
                    c.ServiceDescription = a.GetDataObject<Schema.medservice>().medservicedesc;
                    c.PayorDescription = a.GetDataObject<Schema.medpayor>().medpayordesc;
                    if ((this.__Session != null))
                    {
                        c.SessionObject = this.__Session;
                    }
                }));
            });
            return retVal;
        }

        internal bool HasMedicalRecords()
        {
            // Reports false only when Execute returns null; at most one MRNUM is fetched, so the
            // check stays one row whatever the table size.
            return _getTopOneMedicalRecord.Execute(this.NewDataOperation()) != null;
        }

        #region Generated Fields

        /// <summary>
        /// MAXROWCOUNT(1) caps the result at one row, since only existence matters, not which
        /// record.
        /// </summary>
        private static IQuery _getTopOneMedicalRecord =
            Meldanix.Data.StaticQuery.Select.Columns(medrec.Columns.MRNUM).
            From<medrec>().
            Where.MAXROWCOUNT(1)
            .EndQuery;
        
        /// <summary>
        /// Selects exactly the extension columns the chart mapper reads, plus the two description
        /// columns, alongside every chart column.
        /// </summary>
        private static IQuery _getChartsForMedicalRecordQuery =
            Meldanix.Data.StaticQuery.Select.Columns(chart.Columns.All, chtextension.Columns.MEDSERVICENUM, chtextension.Columns.CHTDISPOSITION, chtextension.Columns.TOTALCHARGES,chtextension.Columns.FINANCIALCLASS,chtextension.Columns.ADMITSRC, chtextension.Columns.PRIMCAREPHYSNUM,chtextension.Columns.REFERPHYSNUM,chtextension.Columns.MEDPAYORNUM, chtextension.Columns.PTROOM, medservice.Columns.MEDSERVICEDESC, medpayor.Columns.MEDPAYORDESC).
            From<chart>().
            LeftOuterJoin<chtextension>().
                On.Column(chart.Columns.CHTNUM).Equals.Column(chtextension.Columns.CHTNUM)
            .LeftOuterJoin<medpayor>().
                On.Column(chtextension.Columns.MEDPAYORNUM).Equals.Column(medpayor.Columns.MEDPAYORNUM)
            .LeftOuterJoin<medservice>().
                On.Column(chtextension.Columns.MEDSERVICENUM).Equals.Column(medservice.Columns.MEDSERVICENUM).
            Where.Column(chart.Columns.VIPFLAG).NotEquals.ConstantValue(VipFlagType.AllChart).And.Column(chart.Columns.MRNUM).Equals.Value
            .EndQuery;
        #endregion
    }
}
