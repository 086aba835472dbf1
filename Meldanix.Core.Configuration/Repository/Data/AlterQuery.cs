/*
 * Serves as a base for database alteration steps: it keeps the data source name and an admin
 * data-access object built for it, and exposes both to subclasses. Execute, Rollback and
 * ReOrganizeDB2Table are empty virtual methods that do nothing unless a subclass overrides them.
 */
using Meldanix.Core.Workview.Data;
using Meldanix.Core.Configuration.Repository.Data;


namespace Meldanix.Core.Configuration.Repository.Data
{
    public class AlterQuery
    {
        private string _dataSourceName;
        private WVAdminOperationsDataAccess _adminDataAceess;

        public AlterQuery(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
            // One data-access object is created per instance and reused by subclasses through
            // AdminDataAccess.
            _adminDataAceess = new WVAdminOperationsDataAccess(dataSourceName);
        }

        protected internal string DataSourceName
        {
            get { return _dataSourceName; }
        }

        protected internal WVAdminOperationsDataAccess AdminDataAccess
        {
            get { return _adminDataAceess; }
        }

        public virtual void Execute()
        {
            //do nothing
        }

        public virtual void Rollback()
        {
           //do nothing
        }

        public virtual void ReOrganizeDB2Table()
        {
        }


    }
}
