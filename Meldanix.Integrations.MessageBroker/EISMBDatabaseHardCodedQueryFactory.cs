using Meldanix.Data;
using System;

namespace Meldanix.Integrations.MessageBroker
{
    /// <summary>
    /// Factory class to create inustances of IEISMBDatabaseHardCodedQuery specific to the database.
    /// </summary>
    internal static class EISMBDatabaseHardCodedQueryFactory
    {
        /// <summary>
        /// Method to create a new instance of a class that implements IEISMBDatabaseHardCodedQuery
        /// that is specific to the database.
        /// </summary>
        /// <param name="databaseType">The type of database used by MB.</param>
        /// <returns>Returns an instance of IEISMBDatabaseHardCodedQuery specific to the database.</returns>
        internal static IEISMBDatabaseHardCodedQuery CreateInstance(DatabaseProvider databaseType)
        {
            // Only SQL Server and Oracle have statement builders. Any other provider throws, so a
            // new database needs its own implementation and a case here.
            switch (databaseType)
            {
                case DatabaseProvider.SQLServer:
                    return EISMBDatabaseHardCodedQuerySQLServer.GetInstance(databaseType);
                case DatabaseProvider.Oracle:
                    return EISMBDatabaseHardCodedQueryOracle.GetInstance(databaseType);
                default:
                    // The unsupported provider value is appended to the message to help identify
                    // the caller's configuration.
                    throw new NotSupportedException(string.Format("Message Broker does not support this database type. {0}", databaseType));
            }
        }
    }
}
