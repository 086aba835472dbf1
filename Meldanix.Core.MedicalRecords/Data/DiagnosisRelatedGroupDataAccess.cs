using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
namespace Meldanix.Core.MedicalRecords.Data
{
    using Meldanix.Data.Legacy;
    using Meldanix.Data.StaticQuery;
    using Meldanix.Data.Legacy.Extensions;
    using FenteLor;

    /// <summary>
    /// This class contains the data access for Diagnosis Related Group
    /// </summary>
    internal class DiagnosisRelatedGroupDataAccess : DataAccessBase
    {
        #region Private Instance Fields

        /// <summary>
        /// Stays null when built from a data source name alone, and groups then get no session
        /// object.
        /// </summary>
        private Session _session;

        #endregion Private Instance Fields

        #region Public Instance Constructors

        /// <summary>
        /// This is the diagnosis related group access constructor.
        /// </summary>
        /// <param name="datasource">datasource name</param>
        internal DiagnosisRelatedGroupDataAccess(string datasource)
            : base(datasource) { }

        /// <summary>
        /// This is the diagnosis related group access constructor.
        /// </summary>
        /// <param name="session">session</param>
        internal DiagnosisRelatedGroupDataAccess(Session session)
            : base(session.DataSourceName)
        {
            // The base constructor reads the session's data source name, so a null session throws
            // first.
            this._session = session;
        }

        #endregion Public Instance Constructors

        #region Internal Methods

        /// <summary>
        /// Returns DiagnosisRelatedGroupList Given The Chart ID
        /// </summary>
        /// <param name="chartID">chart id</param>
        /// <returns>DiagnosisRelatedGroupList</returns>
        internal DiagnosisRelatedGroupList GetDiagnosisRelatedGroups(long chartID)
        {
            var diagnosisRelatedGroups = new DiagnosisRelatedGroupList();
            // Groups come back in the chart's sequence order.
            foreach (var m in _getDiagnosisRelatedGroupsByChartID.ExecuteList(this.NewDataOperation(), chartID))
            {
                // The session is set on each converted group too, not only on the data operation.
                var diagnosisRelatedGroup =
                    m.As<mrdiagrelgroup, DiagnosisRelatedGroup>(d =>
                    {
                        if (this._session != null)
                        {
                            d.SessionObject = this._session;
                        }
                    });

                diagnosisRelatedGroups.Add(diagnosisRelatedGroup);
            }

            // Returns an empty list when the chart has no groups.
            return diagnosisRelatedGroups;
        }
        #endregion Internal Methods

        #region Protected Methods

        /// <summary>
        /// Log attachment.
        /// </summary>
        /// <param name="obj">a <see cref="DataOperation" />.</param>
        protected internal override void OnSessionAttach(Meldanix.Data.Legacy.ISessionState obj)
        {
            // Only attaches when a session was supplied.
            if (this._session != null)
            {
                obj.SessionObject = this._session;
            }
        }

        #endregion Protected Methods

        #region Static Query

        /// <summary>
        /// Static Query For Selecting DiagnosisRelatedGroup Records By ChartID
        /// </summary>
        private static IQuery _getDiagnosisRelatedGroupsByChartID =
                Select
                .From<mrdiagrelgroup>()
                .InnerJoin<chtxdiagrelgroup>()
                .On.Column(chtxdiagrelgroup.Columns.DIAGRELGROUPNUM)
                .Equals
                .Column(mrdiagrelgroup.Columns.DIAGRELGROUPNUM)
                .Where
                .Column(chtxdiagrelgroup.Columns.CHTNUM)
                .Equals
                .Value
                .OrderAscendingBy
                .Column(chtxdiagrelgroup.Columns.SEQNUM)
                .EndQuery;

        #endregion Static Query
    }
}
