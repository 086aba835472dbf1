using Meldanix.Keywords;
using Meldanix.ShareBaseClient.Workflow;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Core.Workflow.Tasks.ShareBase.Actions.CreateShareBaseFolder
{
    /// <summary>
    /// Provides an implementation of IShareBaseKeyword based on a data source
    /// </summary>
    public class ShareBaseKeywordAdaptor : IShareBaseKeyword
    {
        /// <summary>
        /// Data source whose keyword types the lookups resolve against.
        /// </summary>
        private string _dataSourceName;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataSourceName">The dataSourceName</param>
        public ShareBaseKeywordAdaptor(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        /// <summary>
        /// KeywordTypeFromID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IKeywordType KeywordTypeFromID(long id)
        {
            // Resolves a keyword type by ID within the data source given at construction.
            return KeywordType.FromID(_dataSourceName, id);
        }
    }
}
