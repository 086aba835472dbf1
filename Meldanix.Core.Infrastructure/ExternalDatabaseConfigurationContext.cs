using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Reads, adds, updates and deletes externaldbconfig rows.
    /// </summary>
    public class ExternalDatabaseConfigurationContext : IExternalDatabaseConfigurationContext
    {
        /// <summary>
        /// All queries and writes share this context.
        /// </summary>
        private DatabaseContext _context;

        /// <summary>
        /// Emits a new instance of ExternalDatabaseConfigurationContext
        /// </summary>
        /// <param name="context">A created and initialized DatabaseContext instance to use</param>
        internal ExternalDatabaseConfigurationContext(DatabaseContext context)
        {
            // This is internal, so outside code obtains instances through Create.
            _context = context;
        }

        /// <summary>
        /// This static constructor takes a dataSource and initializes internally a DatabaseContext
        /// object
        /// </summary>
        /// <param name="dataSource">A string holding the named datasource name as found in the 
        /// datasources.xml file managed by the administrative utilities.</param>
        public static IExternalDatabaseConfigurationContext Create(string dataSource)
        {
            // Creates a fresh DatabaseContext for the named data source on every call.
            return Create(new DatabaseContext(dataSource));
        }

        /// <summary>
        /// Emits a new instance of the ExternalDatabaseConfigContext
        /// </summary>
        /// <param name="context">A DatabaseContext instance that has been
        /// appropriately initialized with a connection to the database</param>
        /// <returns>Returns a new ExternalDatabaseConfigContext instance</returns>
        public static IExternalDatabaseConfigurationContext Create(DatabaseContext context)
        {
            return new ExternalDatabaseConfigurationContext(context);
        }

        #region interfaced methods

        /// <summary>
        /// This method returns a record out of the externaldbconfig table
        /// based on the id passed in.
        /// </summary>
        /// <param name="externalDatabaseConfigurationID">The primary key (externaldbconfignum) in the externaldbconfig
        /// table.</param>
        /// <returns>If object found returns an externaldbconfig</returns>
        public externaldbconfig GetConfigurationByID(long externalDatabaseConfigurationID)
        {
            // Returns null when no row has that key.
            return _context.Execute(_getExtDbConfigByID,
                                    externalDatabaseConfigurationID)
                           .Select(x => x.GetDataObject<externaldbconfig>())
                           .FirstOrDefault();
        }

        /// <summary>
        /// Returns a list of externaldbconfig objects of the given configuration type.
        /// </summary>
        /// <param name="configType">The configuration type to match.</param>
        /// <returns>The externaldbconfig objects whose configuration type matches the configType.</returns>
        public IEnumerable<externaldbconfig> GetConfigurationsForConfigType(long configType)
        {
            // configType is matched against EXTERNALDBCFGTYPE. An unmatched type gives an empty
            // sequence.
            return _context.Execute(_getExtDbConfigsForConfigType,
                                    configType)
                           .Select(x => x.GetDataObject<externaldbconfig>());
        }

        /// <summary>
        /// Returns the configurations for an external system.
        /// </summary>
        /// <param name="extSystemType">This is the primary key to the external system type
        /// located in the extsystem table</param>
        /// <returns>The configurations for an external system</returns>
        public IEnumerable<externaldbconfig> GetConfigurationsForExternalSystem(long extSystemType)
        {
            // extSystemType is matched against EXTSYSTEMNUM. It is a key into the external system
            // table, not a type code.
            return _context.Execute(_getExtDbConfigsForExternalSystem, extSystemType)
                           .Select(x => x.GetDataObject<externaldbconfig>());
        }

        /// <summary>
        /// This function deletes an externaldbconfig matching using the param ID as
        /// the unique key to find the object.
        /// </summary>
        /// <param name="ID">This is the externaldbconfigNum of the externaldbconfig being deleted.</param>
        /// <returns>returns the count of records removed.</returns>
        public long Delete(long ID)
        {
            // Returns the count the context reports, which is 0 when no row has that key.
            return _context.Execute(_deleteExtDbConfig, ID);
        }

        #endregion
        /// <summary>
        /// Inserts the object as given. The table key is not checked here.
        /// </summary>
        public bool InsertExternaldbConfig(externaldbconfig externaldbConfig)
        {
            return _context.Insert(externaldbConfig);
        }
        /// <summary>
        /// Returns the count the context reports for the update.
        /// </summary>
        public long UpdateExternaldbConfig(externaldbconfig externaldbConfig)
        {
            return _context.Update(externaldbConfig);
        }

        #region query statements

        // used above
        private static IModifierQuery<externaldbconfig> _deleteExtDbConfig =
            Delete<externaldbconfig>.Where.Column(externaldbconfig.Columns.EXTERNALDBCFGNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// All columns are returned for each matching row.
        /// </summary>
        private static IQuery _getExtDbConfigsForConfigType =
            Select.From<externaldbconfig>()
                .Where.Column(externaldbconfig.Columns.EXTERNALDBCFGTYPE).Equals.Value
                .EndQuery;

        private static IQuery _getExtDbConfigsForExternalSystem =
            Select.From<externaldbconfig>()
                .Where.Column(externaldbconfig.Columns.EXTSYSTEMNUM).Equals.Value
                .EndQuery;
        
        /// <summary>
        /// The key is unique, so at most one row comes back. GetConfigurationByID relies on this
        /// when it takes the first row.
        /// </summary>
        private static IQuery _getExtDbConfigByID =
            Select.From<externaldbconfig>()
                .Where.Column(externaldbconfig.Columns.EXTERNALDBCFGNUM).Equals.Value
                .EndQuery;

        #endregion query statements
    }
}
