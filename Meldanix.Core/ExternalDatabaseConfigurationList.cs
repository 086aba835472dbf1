using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// A list of ExternalDatabaseConfigurations
    /// </summary>
    public class ExternalDatabaseConfigurationList : DataObjectList<ExternalDatabaseConfiguration>
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ExternalDatabaseConfigurationList() { }
    }
}
