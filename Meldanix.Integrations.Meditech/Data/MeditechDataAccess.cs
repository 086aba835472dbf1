/*
 * Data-access base for the Meditech integration, built from a data source name alone or from a
 * session whose data source it uses.
 */
using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Integrations.Meditech.Data
{
    class MeditechDataAccess : DataAccessBase
    {
        private Session _session = null;
        public MeditechDataAccess(string dataSourceName) : base(dataSourceName)
        {
        }

        public MeditechDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Null when the instance was built through the name-only constructor.
        /// </summary>
        protected Session Session
        {
            get
            {
                return _session;
            }
        }
    }
}
