using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
namespace Meldanix.Core.MedicalRecords.Data
{
    using System;
    using System.Text;
    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using Meldanix.Data.StaticQuery;
    using FenteLor;

    /// <summary>
    /// The DeficiencyDataAccess Data Access class provides data access methods for
    /// the active deficiency table. A portion of the methods are supported for
    /// the deficiency history table. 
    /// 
    /// The DeficiencyDataAccess will handle data operations for a deficiency
    /// record based on cht/doc, deficiency number, physician number, item type
    /// number and procedure date.
    /// </summary>
    internal class DeficiencyDataAccess : DataAccessBase
    {
        /// <summary>
        /// Stays null when built from a data source name alone, so data operations then get no
        /// session object attached.
        /// </summary>
        private Session _session;

        /// <summary>
        /// This gets/sets the SessionObject. We implement this method so we can
        /// create the datacontext with this sessions state.
        /// </summary>
        protected Session Session { get { return _session; } }

        /// <summary>
        /// This is the Deficiency Access constructor.
        /// </summary>
        /// <param name="datasourceName">Database source name</param>
        public DeficiencyDataAccess(string datasourceName)
            : base(datasourceName) { }
        
        /// <summary>
        /// This is the Deficiency Access constructor.
        /// </summary>
        /// <param name="session"></param>
        public DeficiencyDataAccess(Session session)
            : base(session.DataSourceName)
        {
            // The base constructor dereferences the session first, so a null session throws before
            // this line runs.
            _session = session;
        }

        /// <summary>
        /// Log attachment.
        /// </summary>
        /// <param name="obj">a <see cref="DataOperation" />.</param>
        protected internal override void OnSessionAttach(Meldanix.Data.Legacy.ISessionState obj)
        {
            // Only attaches when a session was supplied; the data-source-only constructor leaves
            // operations without one.
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }

        /// <summary>
        /// Gets the count of deficiencies for the chart analysis worklist.
        /// </summary>
        /// <param name="privilegeType">MedicalRecordsPrivilegeType to search for</param>
        /// <param name="userID">Specific user to do physician and resident completion search on </param>
        /// <param name="isProxy">True if this is a proxy user</param>
        /// <returns>long value to indicate the number of deficiency search results</returns>
        /// <exception cref="MedicalRecordsInvalidOptionException">thrown if the passed in privilege is not Completion or Reanalysis</exception> 
        internal long GetDeficiencyCount(MedicalRecordsPrivilegeType privilegeType, long userID, bool isProxy)
        {
            // Both counts start at zero so the sum at the end is defined for each handled
            // privilege.
            long active = 0;
            long history = 0;

            DataOperation dataOp = NewDataOperation();
            StringBuilder querySb = new StringBuilder(256);
            switch (privilegeType)
            {
                case MedicalRecordsPrivilegeType.Completion:
                    querySb.Append("select count(distinct dfcynum) from dranerel.docdeficiency docDfcy, dranerel.chartanalysis anlys ");
                    querySb.Append("where docDfcy.chtnum =  anlys.chtnum ");

                    bool isResident = false;

                    // Proxy users are never looked up as physicians and always take the
                    // non-resident branch below.
                    if (!isProxy)
                    {
                        // Needs a session; an instance built only from a data source name passes
                        // null here.
                        isResident = Physician.FromID(this._session, userID, true).IsResident;
                    }

                    if (isResident)
                    {
                        // A resident counts deficiencies assigned either as physician or as
                        // resident, but only status 1.
                        querySb.AppendFormat("and (docDfcy.physassignednum = {0} or docDfcy.resassignednum = {0}) and docDfcy.dfcystatus = {1} ", userID, 1);
                    }
                    else
                    {
                        // A non-resident counts only deficiencies assigned as physician, with
                        // status 1 or 6.
                        querySb.AppendFormat("and docDfcy.physassignednum = {0} and (docDfcy.dfcystatus = {1} or docDfcy.dfcystatus = {2}) ", userID, 1, 6);
                    }

                    // User IDs are formatted into the SQL text instead of bound, which is why no
                    // parameters are passed.
                    querySb.AppendFormat("and anlys.physusernum = {0} and (anlys.chtstatus = {1} or anlys.chtstatus = {2}) ", userID, 22, -22);
                    querySb.AppendFormat(" and anlys.{0} = {1} ", chartanalysis.Columns.MRCONTROLSYS, Convert.ToInt64(MedicalControlSystem.MRMS));
                    active = Convert.ToInt64(
                        dataOp.ExecuteScalar(
                            new CompiledOperation(
                                querySb.ToString(),
                                new ParameterInfo[0])));

                    // The same builder is reused for the chart-level query, so it must be emptied
                    // before appending.
                    querySb.Clear();
                    querySb.Append("select count(distinct dfcynum) from dranerel.chartdeficiency chtDfcy, dranerel.chartanalysis anlys ");
                    querySb.Append("where chtDfcy.chtnum =  anlys.chtnum ");
                    if (isResident)
                    {
                        querySb.AppendFormat("and (chtDfcy.physassignednum = {0} or chtDfcy.resassignednum = {0}) and chtDfcy.dfcystatus = {1} ", userID, 1);
                    }
                    else
                    {
                        querySb.AppendFormat("and chtDfcy.physassignednum = {0} and (chtDfcy.dfcystatus = {1} or chtDfcy.dfcystatus = {2}) ", userID, 1, 6);
                    }

                    querySb.AppendFormat("and anlys.physusernum = {0} and ( anlys.chtstatus = {1} or anlys.chtstatus = {2}) ", userID, 22, -22);
                    // The chart-level count, like the document-level count above, is limited to
                    // the MRMS control system.
                    querySb.AppendFormat(" and anlys.{0} = {1} ", chartanalysis.Columns.MRCONTROLSYS, Convert.ToInt64(MedicalControlSystem.MRMS));
                    history = Convert.ToInt64(
                        dataOp.ExecuteScalar(
                            new CompiledOperation(
                                querySb.ToString(),
                                new ParameterInfo[0])));
                    break;
                case MedicalRecordsPrivilegeType.Reanalysis:
                    // Formats to "1, 5, 2" for use inside an SQL in-list.
                    string notCompletedState = string.Format("{0}, {1}, {2}", 1, 5, 2);
                    string reanalysisInProgressState = string.Format("{0}, {1}", 32, 33);

                    querySb.Append("select count(distinct dfcynum) from dranerel.docdeficiency docDfcy, dranerel.chartanalysis anlys ");
                    querySb.Append("where docDfcy.chtnum =  anlys.chtnum ");
                    querySb.AppendFormat("and docDfcy.dfcystatus in ( {0} ) ", notCompletedState);
                    querySb.AppendFormat("and anlys.reanalystnum = {0} and anlys.chtstatus in ( {1} ) ", userID, reanalysisInProgressState);
                    querySb.AppendFormat(" and anlys.{0} = {1} ", chartanalysis.Columns.MRCONTROLSYS, Convert.ToInt64(MedicalControlSystem.MRMS));
                    active = Convert.ToInt64(
                        dataOp.ExecuteScalar(
                            new CompiledOperation(
                                querySb.ToString(),
                                new ParameterInfo[0])));

                    // Setting Length to zero empties the builder the same way Clear does.
                    querySb.Length = 0;
                    querySb.Append("select count(distinct dfcynum) from dranerel.chartdeficiency chtDfcy, dranerel.chartanalysis anlys ");
                    querySb.Append("where chtDfcy.chtnum =  anlys.chtnum ");
                    querySb.AppendFormat("and chtDfcy.dfcystatus in ( {0} ) ", notCompletedState);
                    querySb.AppendFormat("and anlys.reanalystnum = {0} and anlys.chtstatus in ( {1} ) ", userID, reanalysisInProgressState);
                    querySb.AppendFormat(" and anlys.{0} = {1} ", chartanalysis.Columns.MRCONTROLSYS, Convert.ToInt64(MedicalControlSystem.MRMS));
                    history = Convert.ToInt64(
                        dataOp.ExecuteScalar(
                            new CompiledOperation(
                                querySb.ToString(),
                                new ParameterInfo[0])));
                    break;
                // Any privilege other than Completion or Reanalysis throws before any query runs.
                default:
                    throw new MedicalRecordsInvalidOptionException("Invalid context. The context has to be Completion or Reanalysis.");
            }

            // The document-level and chart-level counts are added, so a deficiency found in both
            // tables is counted twice.
            return active + history;
        }
    }
}
