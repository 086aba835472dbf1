using Meldanix.Common.Core;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Security;
using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents an OnBase external database configuration
    /// </summary>
    public class ExternalDatabaseConfiguration : DataObjectContainer<externaldbconfig>
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ExternalDatabaseConfiguration() { }

        /// <summary>
        /// Constructor requiring a dataobject
        /// </summary>
        public ExternalDatabaseConfiguration(externaldbconfig dataobject)
        {
            // The container wraps the given data object directly, and every property reads and
            // writes it, so changes show up in that object.
            this.dataObject = dataobject;
        }

        /// <summary>
        /// The external database configuration type
        /// </summary>
        public ExternalDatabaseConfigType ConfigurationType
        {
            // The stored long is cast straight to the enum with no range check, so an unknown
            // stored number yields an enum value with no named member.
            get { return (ExternalDatabaseConfigType)this.dataObject.externaldbcfgtype; }
            set { this.dataObject.externaldbcfgtype = (long)value; }
        }

        /// <summary>
        /// The data source name
        /// </summary>
        public string DataSourceName
        {
            get { return this.dataObject.odbcdatasource; }
            set { this.dataObject.odbcdatasource = value; }
        }

        /// <summary>
        /// The external system type
        /// </summary>
        public ExternalSystemType ExternalSystemID
        {
            // Same unchecked cast as ConfigurationType; values outside ExternalSystemType come
            // back as unnamed enum values.
            get { return (ExternalSystemType)this.dataObject.extsystemnum; }
            set { this.dataObject.extsystemnum = (long)value; }
        }

        /// <summary>
        /// Flags
        /// </summary>
        public long Flags
        {
            get { return this.dataObject.flags; }
            set { this.dataObject.flags = value; }
        }

        /// <summary>
        /// The external database configuration ID
        /// </summary>
        public long ID
        {
            get { return this.dataObject.externaldbcfgnum; }
            set { this.dataObject.externaldbcfgnum = value; }
        }

        /// <summary>
        /// The external database name
        /// </summary>
        public string Name
        {
            get { return this.dataObject.externaldbname; }
            set { this.dataObject.externaldbname = value; }
        }

        /// <summary>
        /// The password (stored encrypted)
        /// </summary>
        public string Password
        {
            get
            {
                // An empty or null stored value reads back as an empty string without calling the
                // decryptor, so a configuration with no password never fails on decryption.
                // EncryptedConfigurationId is passed as 0 because only the encrypted text is kept
                // in extpassword.
                return StringUtils.IsNullOrEmpty(this.dataObject.extpassword)
                    ? string.Empty
                    : SensitiveConfigurationHelper.DecryptConfiguration(
                        new SensitiveConfigurationHelper.EncryptedConfiguration
                        {
                            EncryptedConfigurationId = 0,
                            EncryptedValue = this.dataObject.extpassword
                        });
            }
            set
            {
                // Null or empty input is stored as an empty string rather than encrypted, which
                // keeps the getter's empty check working for both cases. Any other value is
                // encrypted on assignment, so reading Password returns the plain text while the
                // data object only ever holds the encrypted form.
                if (StringUtils.IsNullOrEmpty(value))
                {
                    this.dataObject.extpassword = string.Empty;
                }
                else
                {
                    this.dataObject.extpassword = SensitiveConfigurationHelper.EncryptConfiguration(value).EncryptedValue;
                }
            }
        }

        /// <summary>
        /// The external schema
        /// </summary>
        public string Schema
        {
            get { return this.dataObject.extschema; }
            set { this.dataObject.extschema = value; }
        }

        /// <summary>
        /// The user name
        /// </summary>
        public string UserName
        {
            get { return this.dataObject.extusername; }
            set { this.dataObject.extusername = value; }
        }

        /// <summary>
        /// Returns an element
        /// </summary>
        /// <returns></returns>
        public Types.Element ToElement()
        {
            return DataObjectUtils.ToElement(this.dataObject);
        }

        /// <summary>
        /// Get the external database configuration which matches the provided ID
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="externalDatabaseConfigurationID"></param>
        /// <returns></returns>
        public static ExternalDatabaseConfiguration GetConfigurationByID(string dataSourceName, long externalDatabaseConfigurationID)
        {
            // Each call resolves the data access service and creates an accessor bound to the
            // given data source name, so nothing is shared between calls or data sources.
            return ExternalDatabaseConfigurationDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetConfigurationByID(externalDatabaseConfigurationID);
        }

        /// <summary>
        /// Get the external database configurations which
        /// matches the provided configuration type.  Note
        /// the ConfigType cannot be ExternalSystem.
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="configType"></param>
        /// <returns></returns>
        public static ExternalDatabaseConfigurationList GetConfigurationsForConfigType(
            string dataSourceName, ExternalDatabaseConfigType configType)
        {
            // ExternalSystem entries are rejected before any data access; callers wanting them
            // must filter by system type through GetConfigurationsForExternalSystem.
            if (configType == ExternalDatabaseConfigType.ExternalSystem)
            {
                // The exception names the enum type rather than the configType parameter as the
                // offending argument.
                throw new ArgumentException("ExternalDatabaseConfigType of 'ExternalSystem' is not supported for this method.  Please use \r\n                GetConfigurationsForExternalSystem() instead.", "ExternalDatabaseConfigType");
            }
            return ExternalDatabaseConfigurationDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetConfigurationsForConfigType(configType);
        }

        /// <summary>
        /// Get the external database configurations which
        /// matches the provided external system type.  This is to be used with the external database
        /// configurations with a type of "ExternalSystem".
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="extSystemType"></param>
        /// <returns></returns>
        public static ExternalDatabaseConfigurationList GetConfigurationsForExternalSystem(string dataSourceName, ExternalSystemType extSystemType)
        {
            return ExternalDatabaseConfigurationDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetConfigurationsForExternalSystem(extSystemType);
        }

        /// <summary>
        /// Adds the provided external database configuration. Returns the newly added external database configuration ID.
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="externalDbConfig"></param>
        /// <returns></returns>
        public static long Save(string dataSourceName, ExternalDatabaseConfiguration externalDbConfig)
        {
            // The returned ID is read from the passed object after Insert, so the new ID is only
            // returned if Insert writes it back into externalDbConfig; otherwise the ID set before
            // the call is returned unchanged.
            ExternalDatabaseConfigurationDataAccessRegistry.Instance.GetService().Create(dataSourceName).Insert(externalDbConfig);
            return externalDbConfig.ID;
        }

        /// <summary>
        /// Deletes the external database configuration of the specified ID.
        /// Returns true/false if the external database configuration was deleted or not.
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static bool Delete(string dataSourceName, long ID)
        {
            return ExternalDatabaseConfigurationDataAccessRegistry.Instance.GetService().Create(dataSourceName).Delete(ID);
        }


        /// <summary>
        /// Updates the provided external database configurations list.  Returns true or false
        /// if the external database configuration was updated or not.
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="externalDbConfig"></param>
        /// <returns></returns>
        public static bool Update(string dataSourceName, ExternalDatabaseConfiguration externalDbConfig)
        {
            // Success means exactly one row was affected; zero rows, or more than one, both give
            // false.
            if (ExternalDatabaseConfigurationDataAccessRegistry.Instance.GetService().Create(dataSourceName).Update(externalDbConfig) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
