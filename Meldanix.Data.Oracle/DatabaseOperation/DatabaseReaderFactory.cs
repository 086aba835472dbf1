/*
 * Picks the reader wrapper for an executed Oracle command's data reader. The OnBase flag fixed at
 * construction selects OracleOnBaseDatabaseReader; otherwise OracleDatabaseReader is used.
 */
using Oracle.ManagedDataAccess.Client;

namespace Meldanix.Data.Oracle.DatabaseOperation
{
    internal class DatabaseReaderFactory
    {
        #region Private Members

        private bool _isOnbase;

        #endregion

        #region Internal Methods

        internal DatabaseReaderFactory(bool isOnbase)
        {
            _isOnbase = isOnbase;
        }

        internal DataProvider.DatabaseOperation.DatabaseReader Create(OracleDataReader oracleReader)
        {
            // The flag is assigned only in the constructor, so every reader made by one factory
            // gets the same wrapper type.
            if (_isOnbase)
            {
                return new OracleOnBaseDatabaseReader(oracleReader);
            }
            return new OracleDatabaseReader(oracleReader);
        }

        #endregion
    }
}
