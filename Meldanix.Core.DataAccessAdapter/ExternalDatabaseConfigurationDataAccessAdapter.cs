/*
 * Maps external database configurations between the domain type and the externaldbconfig row type
 * through an injected context. Reads convert rows with the data source name. Enum filters are cast
 * to their numeric values before the query. Delete turns the context's count into a boolean, while
 * inserts and updates return the context's result.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;
using System;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Data Access Layer Adapter for ExternalDatabaseConfigurationDataAccess
    /// This class is databinder independent you should not reference databinder in this class
    /// </summary> 
    internal class ExternalDatabaseConfigurationDataAccessAdapter : IExternalDatabaseConfigurationDataAccess
    {
        #region Class Member Declarations
        /// <summary>
        /// This is used only as the data source argument to the conversions.
        /// </summary>
        private string _dataSource;
        private IExternalDatabaseConfigurationContext _context;
        #endregion Class Member Declarations

        #region Constructors

        /// <summary> 
        /// Creates a new instance
        /// </summary> 
        internal ExternalDatabaseConfigurationDataAccessAdapter(string dataSource, IExternalDatabaseConfigurationContext context)
        {
            _dataSource = dataSource;
            _context = context;
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Method Delete
        /// </summary>
        public Boolean Delete(Int64 ID)
        {
            // Only an exact result of 1 counts as success. A result of 0, or 2 or more, returns
            // false.
            return _context.Delete(ID) == 1;
        }

        /// <summary>
        /// Method GetConfigurationByID
        /// </summary>
        public ExternalDatabaseConfiguration GetConfigurationByID(long externalDatabaseConfigurationID)
        {
            // A null row means the ID is not found, and null is returned without conversion.
            externaldbconfig extdb = _context.GetConfigurationByID(externalDatabaseConfigurationID);
            if(extdb == null)
                return null;
            return extdb.ConvertTo<externaldbconfig, ExternalDatabaseConfiguration>(_dataSource);
        }

        /// <summary>
        /// Method GetConfigurationsForConfigType
        /// </summary>
        public ExternalDatabaseConfigurationList GetConfigurationsForConfigType(ExternalDatabaseConfigType configType)
        {
            // The query sees the enum's numeric value, so renumbering enum members changes which
            // rows match.
            return _context.GetConfigurationsForConfigType((long)configType).ConvertTo<externaldbconfig, ExternalDatabaseConfigurationList>(_dataSource);
        }

        /// <summary>
        /// Method GetConfigurationsForExternalSystem
        /// </summary>
        public ExternalDatabaseConfigurationList GetConfigurationsForExternalSystem(ExternalSystemType extSystemType)
        {
            // As above, the system type goes to the context as its underlying long value.
            return _context.GetConfigurationsForExternalSystem((long)extSystemType).ConvertTo<externaldbconfig,ExternalDatabaseConfigurationList>(_dataSource);
        }

        /// <summary>
        /// Method Insert
        /// </summary>
        public Boolean Insert(ExternalDatabaseConfiguration externalDatabaseConfiguration)
        {
            // The domain object is mapped to an externaldbconfig row before the insert.
            return _context.InsertExternaldbConfig(externalDatabaseConfiguration.As<ExternalDatabaseConfiguration, externaldbconfig>());
        }

        /// <summary>
        /// Method Update
        /// </summary>
        public Int64 Update(ExternalDatabaseConfiguration externalDatabaseConfiguration)
        {
            // The Int64 from the context is passed through unchanged.
            return _context.UpdateExternaldbConfig(externalDatabaseConfiguration.As<ExternalDatabaseConfiguration, externaldbconfig>());
        }

        #endregion Methods
    }
}
