/*
 * Builds the Oracle text of a batch update on dranerel.eismbsendqueue that sets status, sent time,
 * client, batch and user on rows of one message type that are either new (matching status with
 * eisclientnum 0) or due for retry. GetUpdateStatusByBatchQuerySQL puts the row cap into the
 * template and leaves ten ? placeholders for the caller to bind in order.
 */
using Meldanix.Data;

namespace Meldanix.Integrations.MessageBroker
{
    /// <summary>
    /// Class used to create hard coded queries specific to Oracle
    /// </summary>
    public class EISMBDatabaseHardCodedQueryOracle : IEISMBDatabaseHardCodedQuery
    {
        private static EISMBDatabaseHardCodedQueryOracle _instance = null;
        /// <summary>
        /// ROWNUM is applied in an outer query around the ordered subquery, so the cap keeps the
        /// lowest eismsgnum values rather than whichever rows Oracle reads first.
        /// </summary>
        private static string _updateStatusByBatchQuerySQL =
       @"UPDATE dranerel.eismbsendqueue SET status = ?, sentts = ?, eisclientnum = ?, batchnum = ? , usernum = ?
                                WHERE eismsgnum IN (SELECT eismsgnum FROM (SELECT eismsgnum FROM dranerel.eismbsendqueue 
                                WHERE eismsgtypenum = ? AND ((status = ? AND eisclientnum = 0) OR (status = ? and retrycount <= ? and nextretryts < ?)) ORDER BY eismsgnum) WHERE ROWNUM <= {0})";

        private Meldanix.Data.DatabaseProvider _specificDatabaseType;

        internal static EISMBDatabaseHardCodedQueryOracle GetInstance(Meldanix.Data.DatabaseProvider dbType)
        {
            if(_instance != null)
            {
                return _instance;
            }

            return new EISMBDatabaseHardCodedQueryOracle(dbType);
        }

        private EISMBDatabaseHardCodedQueryOracle(Meldanix.Data.DatabaseProvider dbType)
        {
            SpecificDatabaseType = dbType;
        }

        public DatabaseProvider SpecificDatabaseType
        {
            get { return _specificDatabaseType; }
            set { _specificDatabaseType = value; }
        }

        public string GetUpdateStatusByBatchQuerySQL(int count)
        {
            // For count 50, the final clause becomes WHERE ROWNUM <= 50.
            return string.Format(_updateStatusByBatchQuerySQL, count);
        }
    }
}
