/*
 * Keeps one data source name and returns a new DataAccess for it on every Get call.
 */
namespace Meldanix.FullText
{
    public class DataAccessProvider : IFullTextDataAccessProvider
    {
        private string _dataSourceName;

        public DataAccessProvider(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        public string DataSourceName => _dataSourceName;

        public IFullTextDataAccess Get()
        {
            return new DataAccess(_dataSourceName);
        }
    }
}
