using System;
using System.Linq;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Data.Legacy;
using StaticQuery = Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.WorkstationKey.Data
{
    /// <summary>
    /// Performs workstation key related database operations.
    /// </summary>
    public class DataAccess : DataAccessBase, IWorkStationKeyDataAccess
    {
        #region Member Vars
        private readonly Session _session;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DataAccess"/> class.
        /// </summary>
        /// <param name="DataSourceName">
        /// The data source name.
        /// </param>
        public DataAccess(string DataSourceName)
            : base(DataSourceName)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataAccess"/> class.
        /// </summary>
        /// <param name="session">
        /// The <see cref="Session"/> used to access services.
        /// </param>
        public DataAccess(Session session)
            : this(session.DataSourceName)
        {
            _session = session;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Get the public key that is stored for the current context, institution and workstation ID. An empty string will be returned if the public key could not be found.
        /// </summary>
        /// <param name="workstationID">The workstation (station) ID number of the workstation</param>
        /// <param name="institutionID">The institution number in which this workstation ID is located</param>
        /// <param name="context">The context the workstation is from</param>
        /// <returns>Returns the public key in string form or an empty string if no public key could be found.</returns>
        public string GetPublicKey(long workstationID, long institutionID, long context)
        {
            DataOperation dataOp = NewDataOperation();

            // Get the key, if it does not exist return an empty string
            workstationkey key = _getWorkstationKey.Execute<workstationkey>(dataOp, workstationID, institutionID, context);

            if (key == null)
            {
                return string.Empty;
            }
            return key.publickey;
        }

        /// <summary>
        /// Revoke the public key associated with the specified workstation ID in the given context and institution.
        /// </summary>
        /// <param name="workstationID">The workstation (station) ID number of the workstation</param>
        /// <param name="institutionID">The institution number in which this workstation ID is located</param>
        /// <param name="context">The context the workstation is from</param>
        /// <returns>True if key was successfully rescinded, false otherwise.</returns>
        public bool RevokePublicKey(long workstationID, long institutionID, long context)
        {
            try
            {
                DataOperation dataOp = NewDataOperation();
                WhereClause whereClause = new WhereClause();

                whereClause.Add(workstationkey.Columns.REGISTERNUM, workstationID, Operator.Equals, Connector.And);
                whereClause.Add(workstationkey.Columns.INSTITUTIONNUM, institutionID, Operator.Equals, Connector.And);
                whereClause.Add(workstationkey.Columns.APPCONTEXT, context, Operator.Equals, Connector.And);

                dataOp.Delete<workstationkey>(whereClause);
                return true;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.WriteMessage(
                    string.Format(
                        "An error occurred while revoking the public key for workstation ID '{0}' in context '{1}' and institution '{2}'. Error message: '{3}'",
                        workstationID,
                        context,
                        institutionID,
                        ex.Message
                    )
                );
            }

            return false;
        }

        /// <summary>
        /// Updates the given public key database entry with a new one belonging to the given institution, workstation and context.
        /// </summary>
        /// <param name="workstationID">The workstation (station) ID number of the workstation</param>
        /// <param name="institutionID">The institution number in which this workstation ID is located</param>
        /// <param name="context">The context the workstation is from</param>
        /// <param name="publicKey">The public key to replace the old one with.</param>
        /// <returns>True if the operation succeeds, otherwise false.</returns>
        public bool UpdatePublicKey(long workstationID, long institutionID, long context, string publicKey)
        {
            try
            {
                DataOperation dataOp = NewDataOperation();
                _updatePublicKey.Execute(dataOp, publicKey, workstationID, institutionID, context);
                return true;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.WriteMessage(
                    string.Format(
                        "An error occurred while updating the public key '{0}' for workstation ID '{1}' in context '{2}' and institution '{3}'. Error message: '{4}'",
                        publicKey,
                        workstationID,
                        context,
                        institutionID,
                        ex.Message
                    )
                );
            }

            return false;
        }

        /// <summary>
        /// Inserts the given public key database entry with a new one belonging to the given institution, workstation and context.
        /// </summary>
        /// <param name="workstationID">The workstation (station) ID number of the workstation</param>
        /// <param name="institutionID">The institution number in which this workstation ID is located</param>
        /// <param name="context">The context the workstation is from</param>
        /// <param name="publicKey">The public key to insert for the new parameters.</param>
        /// <returns>True if the operation succeeds, otherwise false.</returns>
        public bool InsertPublicKey(long workstationID, long institutionID, long context, string publicKey)
        {
            try
            {
                DataOperation dataOp = NewDataOperation();

                workstationkey workstationKey = new workstationkey();
                workstationKey.registernum = workstationID;
                workstationKey.institutionnum = institutionID;
                workstationKey.appcontext = context;
                workstationKey.publickey = publicKey;

                dataOp.Insert<workstationkey>(workstationKey);
                return true;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.WriteMessage(
                    string.Format(
                        "An error occurred while inserting the public key '{0}' for workstation ID '{1}' in context '{2}' and institution '{3}'. Error message: '{4}'",
                        publicKey,
                        workstationID,
                        context,
                        institutionID,
                        ex.Message
                    )
                );
            }

            return false;
        }
        #endregion
        #region Private Static Variables

        private static StaticQuery.IQuery _getWorkstationKey = StaticQuery.Select.From<workstationkey>()
            .Where.BeginScope
            .Column(workstationkey.Columns.REGISTERNUM).Equals.Value.And
            .Column(workstationkey.Columns.INSTITUTIONNUM).Equals.Value.And
            .Column(workstationkey.Columns.APPCONTEXT).Equals.Value
            .EndScope.EndQuery;

        private static IModifierQuery<workstationkey> _updatePublicKey = Meldanix.Data.Update<workstationkey>.Set
            .Column(workstationkey.Columns.PUBLICKEY).Equals.Value
            .Where.BeginScope
            .Column(workstationkey.Columns.REGISTERNUM).Equals.Value.And
            .Column(workstationkey.Columns.INSTITUTIONNUM).Equals.Value.And
            .Column(workstationkey.Columns.APPCONTEXT).Equals.Value
            .EndScope.EndQuery;

        #endregion
    }
}
