using System;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Defines the Reverse Keyset Lookup data access operations
    /// </summary>
    internal sealed class ReverseKeysetLookupDataAccess : DataAccessBase, IReverseKeysetLookupDataAccess
    {
        /// <summary>
        /// The two queue numbers are passed to every queue-filtered query below and are left out of
        /// its results; they bind in the order given, so the indexing field queue fills the first
        /// NotEquals placeholder and the integration queue the second.
        /// </summary>
        const Int32 CENTRICITY_INTEGRATION_QUEUE = 1;
        const Int32 CENTRICITY_INDEXING_FIELD_QUEUE = 2;

        /// <summary>
        /// Creates a new instance of ReverseKeysetLookupDataAccess with the
        /// specified datasource
        /// </summary>
        /// <param name="datasourceName">The datasource this data access 
        /// points to</param>
        internal ReverseKeysetLookupDataAccess(String datasourceName)
            : base(datasourceName)
        {
        }

        #region Design Time Data
        /// <summary>
        /// Gets a list of Reverse Keyset Lookup Configurations
        /// </summary>
        /// <returns>A list of Reverse Keyset Lookup Configuration objects</returns>
        public ReverseKeysetLookupConfigurationList GetReverseKeysetLookupConfigurations()
        {
            // Rows come back ordered by queue, then keyset, then sequence, so callers can group
            // configurations by queue and keyset without sorting again.
            return _getConfigurationsQuery
                .ExecuteListAs<ReverseKeysetLookupConfigurationList>(
                    NewDataOperation(), CENTRICITY_INDEXING_FIELD_QUEUE, CENTRICITY_INTEGRATION_QUEUE);
        }
        /// <summary>
        /// The two NotEquals placeholders take their values by position from the execute call, so
        /// adding a condition ahead of them shifts which constant each one receives.
        /// </summary>
        private static IQuery _getConfigurationsQuery =
            Select.From<sqlookupconfig>()
                .Where.Column(sqlookupconfig.Columns.QUEUENUM).NotEquals.Value
                .And.Column(sqlookupconfig.Columns.QUEUENUM).NotEquals.Value
                .OrderAscendingBy.Column(sqlookupconfig.Columns.QUEUENUM)
                .OrderAscendingBy.Column(sqlookupconfig.Columns.KEYSETNUM1)
                .OrderAscendingBy.Column(sqlookupconfig.Columns.SEQNUM)
                .EndQuery;

        /// <summary>
        /// Gets a list of Reverse Keyset Lookup Exclusions
        /// </summary>
        public ReverseKeysetLookupExclusionList GetReverseKeysetLookupExclusions()
        {
            // The same two queue numbers are passed here so exclusions line up with the
            // configurations returned above.
            return _getExclusionQuery
                .ExecuteListAs<ReverseKeysetLookupExclusionList>(
                    NewDataOperation(), CENTRICITY_INDEXING_FIELD_QUEUE, CENTRICITY_INTEGRATION_QUEUE);
        }
        /// <summary>
        /// Exclusions are ordered by queue, keyset and parent sequence so each one follows the
        /// order of the configuration it belongs to.
        /// </summary>
        private static IQuery _getExclusionQuery =
            Select.From<sqlookupexclude>()
                .Where.Column(sqlookupexclude.Columns.QUEUENUM).NotEquals.Value
                .And.Column(sqlookupexclude.Columns.QUEUENUM).NotEquals.Value
                .OrderAscendingBy.Column(sqlookupexclude.Columns.QUEUENUM)
                .OrderAscendingBy.Column(sqlookupexclude.Columns.KEYSETNUM)
                .OrderAscendingBy.Column(sqlookupexclude.Columns.PARENTSEQNUM)
                .EndQuery;

        /// <summary>
        /// Gets a list of Reverse Keyset Lookup Columns
        /// </summary>
        public ReverseKeysetLookupColumnList GetReverseKeysetLookupColumns()
        {
            // The same two queue numbers are passed so columns cover the same set of queues as
            // configurations and exclusions.
            return _getKeysetColumnsQuery
                .ExecuteListAs< ReverseKeysetLookupColumnList>(
                    NewDataOperation(), CENTRICITY_INDEXING_FIELD_QUEUE, CENTRICITY_INTEGRATION_QUEUE);
        }
        /// <summary>
        /// The trailing sequence order keeps the columns of one parent lookup in a stable order
        /// inside each keyset.
        /// </summary>
        private static IQuery _getKeysetColumnsQuery =
            Select.From<sqlookupcolumns>()
                .Where.Column(sqlookupcolumns.Columns.QUEUENUM).NotEquals.Value
                .And.Column(sqlookupcolumns.Columns.QUEUENUM).NotEquals.Value
                .OrderAscendingBy.Column(sqlookupcolumns.Columns.QUEUENUM)
                .OrderAscendingBy.Column(sqlookupcolumns.Columns.KEYSETNUM)
                .OrderAscendingBy.Column(sqlookupcolumns.Columns.PARENTSEQNUM)
                .OrderAscendingBy.Column(sqlookupcolumns.Columns.SEQNUM)
                .EndQuery;

        /// <summary>
        /// Gets a list of Reverse Keyset Lookup Context Exclusions
        /// </summary>
        public ReverseKeysetLookupContextExclusionList GetReverseKeysetLookupContextExclusions()
        {
            // Context exclusions carry no queue filter, so every row in the table is returned.
            return _getContextExclusionQuery
                .ExecuteListAs<ReverseKeysetLookupContextExclusionList>(
                    NewDataOperation());
        }
        private static IQuery _getContextExclusionQuery =
            Select.From<sqlookupctxexclude>()
                .OrderAscendingBy.Column(sqlookupctxexclude.Columns.KEYSETNUM1)
                .OrderAscendingBy.Column(sqlookupctxexclude.Columns.PARENTSEQNUM)
                .EndQuery;
        #endregion Design Time Data

        #region Screen Info
        /// <summary>
        /// The specified ReverseKeysetLookupInfo item
        /// </summary>
        /// <param name="session">The session associated with this info</param>
        /// <returns>A ReverseKeysetLookupInfo item</returns>
        public ReverseKeysetLookupInfo GetReverseKeysetLookupInfo(Session session)
        {
            // The screen name, workstation and user are passed as strings and bind in that order
            // to the three Equals placeholders; the setter below writes the same screen name key.
            return _getScreenInfoQuery
                .ExecuteAs<ReverseKeysetLookupInfo>
                (
                    NewDataOperation(),
                    "ReverseKSLookupUnity",
                    session.WorkstationID.ToString(),
                    session.User.ID.ToString()
                );
        }
        /// <summary>
        /// Rows are keyed by screen name, workstation (stored in the item number column) and user,
        /// so each user has one saved position per workstation.
        /// </summary>
        private static IQuery _getScreenInfoQuery =
            Select.From<userenvscreen>()
                .Where.Column(userenvscreen.Columns.ENVSCRNAME).Equals.Value
                .And.Column(userenvscreen.Columns.ITEMNUM).Equals.Value
                .And.Column(userenvscreen.Columns.USERNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Sets a specific ReverseKeysetLookupInfo item
        /// </summary>
        /// <param name="session">The session associated with this info</param>
        /// <param name="xPos">The x position to save</param>
        /// <param name="yPos">The y position to save</param>
        /// <param name="xLen">The x length to save</param>
        /// <param name="yLen">The y length to save</param>
        public void SetReverseKeysetLookupInfo(Session session, Int64 xPos, Int64 yPos, Int64 xLen, Int64 yLen)
        {
            // The save is a delete followed by an insert, so one row per screen name, workstation
            // and user is left whether or not a row existed before.
            WhereClause deleteWhere = new WhereClause();
            deleteWhere.Add(userenvscreen.Columns.ENVSCRNAME, "ReverseKSLookupUnity");
            deleteWhere.Add(userenvscreen.Columns.ITEMNUM, session.WorkstationID);
            deleteWhere.Add(userenvscreen.Columns.USERNUM, session.User.ID);

            // The insert below runs on this same data operation, so both steps go through one
            // operation object.
            DataOperation delete = NewDataOperation();
            delete.Delete<userenvscreen>(deleteWhere);

            //For Add and Edit
            userenvscreen reverseKeysetLookupInfo = new userenvscreen();
            // This name has to match the one used in the delete and in GetReverseKeysetLookupInfo,
            // or saved positions will not be found again.
            reverseKeysetLookupInfo.envscrname = "ReverseKSLookupUnity";
            reverseKeysetLookupInfo.itemnum = session.WorkstationID;
            reverseKeysetLookupInfo.usernum = session.User.ID;
            reverseKeysetLookupInfo.xpos = xPos;
            reverseKeysetLookupInfo.ypos = yPos;
            reverseKeysetLookupInfo.xlen = xLen;
            reverseKeysetLookupInfo.ylen = yLen;

            delete.Insert<userenvscreen>(reverseKeysetLookupInfo);
        }
        #endregion Screen Info
    }
}
