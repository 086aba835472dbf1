/*
 * Builds the SQL Server text of the same batch update on dranerel.eismbsendqueue, limiting the
 * rows with TOP inside the subquery. GetInstance creates one object on its first call and returns
 * it from _instance afterwards. GetUpdateStatusByBatchQuerySQL fills the template and leaves ten ?
 * placeholders for the caller to bind in order.
 */
using Meldanix.Data;

namespace Meldanix.Integrations.MessageBroker
{
    /// <summary>
    /// Class used to create hard coded queries specific to SQL Server
    /// </summary>
    public class EISMBDatabaseHardCodedQuerySQLServer: IEISMBDatabaseHardCodedQuery
    {
        private static EISMBDatabaseHardCodedQuerySQLServer _instance;
        /// <summary>
        /// SQL Server accepts ORDER BY in a subquery only when TOP is present, so the {0} slot must
        /// receive a TOP clause for this statement to run.
        /// </summary>
        private static string _updateStatusByBatchQuerySQL = 
        @"update dranerel.eismbsendqueue 
                                                    set status = ?, sentts = ?, eisclientnum = ?, batchnum = ?, usernum = ?
                                                    where eismsgnum in (Select {0} eismsgnum from dranerel.eismbsendqueue where 
                                                                        eismsgtypenum = ? and ((status = ?  and eisclientnum = 0) or  (status = ? and retrycount <= ? and nextretryts < ?  ))
                                                                        order by eismsgnum)";
        private Meldanix.Data.DatabaseProvider _specificDatabaseType;

        internal static EISMBDatabaseHardCodedQuerySQLServer GetInstance(Meldanix.Data.DatabaseProvider dbType)
        {
            if(_instance != null)
            {
                return _instance;
            }

            _instance = new EISMBDatabaseHardCodedQuerySQLServer(dbType);
            return _instance;
        }

        private EISMBDatabaseHardCodedQuerySQLServer(Meldanix.Data.DatabaseProvider dbType)
        {
            SpecificDatabaseType = dbType;
        }

        public DatabaseProvider SpecificDatabaseType
        {
            get { return _specificDatabaseType; }
            set { _specificDatabaseType = value; }
        }

        public string GetUpdateStatusByBatchQuerySQL(int topNum)
        {
            // For topNum 25 this gives " TOP(25) ", so the subquery reads Select TOP(25)
            // eismsgnum; the surrounding spaces keep it apart from Select and eismsgnum.
            string topSubstring = string.Format(" TOP({0}) ", topNum);
            return string.Format(_updateStatusByBatchQuerySQL, topSubstring);
        }
    }
}
