using System;
using System.Linq;
using Meldanix;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Database access class for external database configurations.
    /// </summary>
    public class ExternalDatabaseConfigurationDataAccess : Meldanix.Data.Legacy.DataAccessBase, Meldanix.Core.Data.IExternalDatabaseConfigurationDataAccess
    {
        /// <summary>
        /// Built once and shared by every instance; the single parameter is the configuration
        /// number supplied at execution.
        /// </summary>
        private static IModifierQuery<externaldbconfig> _deleteExtDbConfig =
            Meldanix.Data.Delete<externaldbconfig>.Where.Column(externaldbconfig.Columns.EXTERNALDBCFGNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Shared static query whose one parameter is the configuration type, passed as its long
        /// value.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getExtDbConfigsForConfigType = Meldanix.Data.StaticQuery.Select
            .From<externaldbconfig>().Where.Column(externaldbconfig.Columns.EXTERNALDBCFGTYPE).Equals.Value.EndQuery;

        /// <summary>
        /// Shared static query whose one parameter is the external system type, passed as its long
        /// value.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getExtDbConfigsForExternalSystem = Meldanix.Data.StaticQuery.Select
            .From<externaldbconfig>().Where.Column(externaldbconfig.Columns.EXTSYSTEMNUM).Equals.Value.EndQuery;
        /// <summary>
        /// Filters on the same number column as the delete query, so a number returned here can be
        /// passed to Delete.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getExtDbConfigByID = Meldanix.Data.StaticQuery.Select
            .From<externaldbconfig>().Where.Column(externaldbconfig.Columns.EXTERNALDBCFGNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Initialize the ExternalDatabaseConfigurationDataAccess object with the datasource pointing to the Meldanix.Core.Provider.dll.
        /// </summary>
        ///
        /// <param name="datasource">
        /// Needed with the constructor to identify the data abstraction library provider.
        /// </param>
        public ExternalDatabaseConfigurationDataAccess(string datasource) : base(datasource)
        {
        }

        /// <summary>
        /// Get the configuration for a specific id.
        /// </summary>
        ///
        /// <param name="externalDatabaseConfigurationID">The id of the database configuration.</param>
        ///
        /// <returns>Returns the objects for the configuration, null if not found.</returns>
        public ExternalDatabaseConfiguration GetConfigurationByID(long externalDatabaseConfigurationID)
        {
            // Each call opens a new data operation; the id fills the query's single parameter.
            return _getExtDbConfigByID.ExecuteAs<ExternalDatabaseConfiguration>(this.NewDataOperation(),
                externalDatabaseConfigurationID);
        }

        /// <summary>
        /// Get all the <see cref="ExternalDatabaseConfiguration"/>s that match the type
        /// </summary>
        ///
        /// <param name="configType">The type of configurations to get.</param>
        ///
        /// <returns>
        /// Returns a list of objects for the type.
        /// </returns>
        public ExternalDatabaseConfigurationList GetConfigurationsForConfigType(
            Meldanix.Core.ExternalDatabaseConfigType configType)
        {
            // The enum is cast to long so the parameter matches the numeric type column;
            // renumbering enum members changes which rows match.
            return _getExtDbConfigsForConfigType.ExecuteListAs<ExternalDatabaseConfigurationList>(
                this.NewDataOperation(), (long) configType);
        }

        /// <summary>
        /// gets all the <see cref="ExternalDatabaseConfiguration"/>s for an External System
        /// </summary>
        ///
        /// <param name="extSystemType">The external system (eg Lawson) for which to get the configurations.</param>
        ///
        /// <returns>
        /// Returns a list of objects for the External System.
        /// </returns>
        public ExternalDatabaseConfigurationList GetConfigurationsForExternalSystem(
            Meldanix.Core.ExternalSystemType extSystemType)
        {
            // The enum is cast to long to match the numeric column, so the enum values must stay
            // aligned with stored numbers.
            return _getExtDbConfigsForExternalSystem.ExecuteListAs<ExternalDatabaseConfigurationList>(
                this.NewDataOperation(), (long) extSystemType);
        }

        /// <summary>
        /// Delete an external database configuration.
        /// </summary>
        /// 
        /// <param name="ID">NUmber of the externaldatabaseconfiguration to delete.</param>
        ///
        /// <returns>Returns true if the record was deleted, false if not.</returns>
        public bool Delete(long ID)
        {
            // Only exactly one deleted row counts as success; zero rows, or more than one if the
            // number were duplicated, both yield false.
            if (_deleteExtDbConfig.Execute(this.NewDataOperation(), ID) == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Insert a new external database configuration.
        /// </summary>
        ///
        /// <param name="externalDbConfig">
        /// Object of type ExtDbConfig with all the information necessary for an insert. Number will come
        /// from this object after it returns.
        /// </param>
        ///
        /// <returns>Returns true if the record was inserted, false if not.</returns>
        public bool Insert(Meldanix.Core.ExternalDatabaseConfiguration externalDbConfig)
        {
            // The insert result is returned unchanged; per the parameter notes the new number is
            // read back from the passed object.
            return this.NewDataOperation().Insert<ExternalDatabaseConfiguration>(externalDbConfig);
        }

        /// <summary>
        /// Update a database configuration with the infomration in the given object.
        /// </summary>
        ///
        /// <param name="externalDbConfig">
        /// Object for the database configuration with all the information to
        /// update the table.
        /// </param>
        ///
        /// <returns>Returns the number of records updated.</returns>
        public long Update(Meldanix.Core.ExternalDatabaseConfiguration externalDbConfig)
        {
            // Returns the affected row count, so zero means no row matched the object's number
            // rather than an error.
            return this.NewDataOperation().Update<ExternalDatabaseConfiguration>(externalDbConfig);
        }
    }
}
