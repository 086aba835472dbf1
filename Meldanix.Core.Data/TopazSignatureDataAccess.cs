/*
 * Reads signature definitions and signature locations through static queries that are built once
 * and shared by every instance. Each public method runs one of these queries on a fresh data
 * operation from the base class and returns the rows as a typed list. The arguments fill the
 * query's value placeholders in the order the placeholders appear.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Types;
using Meldanix.Core.Topaz;


namespace Meldanix.Core.Data
{
    /// <summary>
    /// Topaz data access implementation.
    /// </summary>
    public class TopazSignatureDataAccess : DataAccessBase, ITopazSignatureDataAccess
    {
        #region Private Members

        /// <summary>
        /// Session.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Get the signature definition.
        /// </summary>
        private static IQuery _getSignatureDefinitionForDocType = Select
            .From<sigdefinition>(null)
                .InnerJoin<siglocations>(null).On
                .Column(siglocations.Columns.SIGLOCATIONNUM).Equals
                .Column(sigdefinition.Columns.SIGLOCATIONNUM)
            .Where
                .Column(sigdefinition.Columns.ITEMTYPENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Get the signature location
        /// </summary>
        private static IQuery _getSignatureLocationsBySigLocationNum = Select
            .From<siglocations>(null)
            .Where
                .Column(siglocations.Columns.SIGLOCATIONNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Matches definitions on both item type number and revision number, so it has two value
        /// placeholders.
        /// </summary>
        private static IQuery _getSignatureDefinitionByDocTypeAndDTRevision = Select
            .From<sigdefinition>(null)
            .Where
                .Column(sigdefinition.Columns.ITEMTYPENUM).Equals.Value
                .And
                .Column(sigdefinition.Columns.ITREVNUM).Equals.Value
            .EndQuery;

        #endregion

        #region Constructors

        /// <summary>
        /// Builds the data access from a data source name alone; _session is left unset on this
        /// path.
        /// </summary>
        public TopazSignatureDataAccess(string dataSourceName) : base(dataSourceName) { }

        /// <summary>
        /// Takes the data source name from the session and keeps the session itself in _session.
        /// </summary>
        public TopazSignatureDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Get signature definition.
        /// </summary>
        /// <param name="docTypeID">Doc type ID.</param>
        /// <param name="docTypeRevisionID">Doc type revision ID.</param>
        /// <returns>Signature definition.</returns>
        public Meldanix.Core.Topaz.SignatureDefinitionList GetSignatureDefinitionByDocTypeAndDTRevision(long docTypeID, long docTypeRevisionID)
        {
            // docTypeID fills the ITEMTYPENUM placeholder and docTypeRevisionID fills ITREVNUM.
            // For example, (12, 3) returns the definitions whose item type is 12 and revision is
            // 3.
            return _getSignatureDefinitionByDocTypeAndDTRevision.ExecuteListAs<Meldanix.Core.Topaz.SignatureDefinitionList>(NewDataOperation(), docTypeID, docTypeRevisionID);
        }

        /// <summary>
        /// Get signature location.
        /// </summary>
        /// <param name="sigLocationNum">Sig location num.</param>
        /// <returns>Signature location list.</returns>
        public Meldanix.Core.Topaz.SignatureLocationList GetSignatureLocationsBySigLocationNum(long sigLocationNum)
        {
            // The one argument fills the SIGLOCATIONNUM placeholder, and every matching row comes
            // back as a list.
            return _getSignatureLocationsBySigLocationNum.ExecuteListAs<Meldanix.Core.Topaz.SignatureLocationList>(NewDataOperation(), sigLocationNum);
        }

        #endregion
    }
}
