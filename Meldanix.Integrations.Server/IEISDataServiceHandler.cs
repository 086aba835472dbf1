using System;
using Meldanix.Types;

namespace Meldanix.Integrations.Server
{
    /// <summary>
    /// Interface that describes how the Manager interacts with the handler. 
    /// </summary>
    internal interface IEISDataServiceHandler
    {
        /// <summary>
        /// Executes the data service
        /// </summary>
        /// <param name="datasourceName">The name of the datasource.</param>
        /// <param name="args">The arguments required, dependent on the type of invocation.</param>
        void ExecuteDataService(string datasourceName, EventArgs args);
    }
    /// <summary>
    /// Class containing data required for AutoFillKeyset handling.
    /// </summary>
    internal class AutoFillKeysetHandlerArgs : EventArgs
    {
        /// <summary>
        /// ResultSet starts as an empty list, so callers get an empty list, not null, when nothing
        /// is found.
        /// </summary>
        internal AutoFillKeysetHandlerArgs(long keysetId, string primaryvalue, string primarykeyname, long primarykeytypeId)
        {
            AutoFillKeysetId = keysetId;
            PrimaryVaue = primaryvalue;
            PrimaryKeywordName = primarykeyname;
            PrimaryKeywordTypeId = primarykeytypeId;
            ResultSet = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<long, string>>();
        }

        internal long AutoFillKeysetId { get; private set; }

        internal string PrimaryVaue { get ; private set; }

        internal string PrimaryKeywordName { get; private set; }

        internal long PrimaryKeywordTypeId { get; private set; }
        
        internal System.Collections.Generic.List<System.Collections.Generic.Dictionary<long, string>> ResultSet { get; set; }
    }
    /// <summary>
    /// Class containing data required for DataSet handling.
    /// </summary>
    internal class KeywordDatasetHandlerArgs : EventArgs
    {
        internal KeywordDatasetHandlerArgs(long keywordTypeId, string searchValue)
        {
            KeywordTypeId = keywordTypeId;
            Searchvalue = searchValue;
        }

        internal long KeywordTypeId { get; private set; }

        internal string Searchvalue { get; private set; }

        /// <summary>
        /// Null until a handler sets it.
        /// </summary>
        internal string[] ResultSet { get; set; }
    }
    /// <summary>
    /// Class containing data required for WorkView handling.
    /// </summary>
    internal class WorkViewExternalClassHandlerArgs : EventArgs
    {
        internal WorkViewExternalClassHandlerArgs(long filterId, ElementList userConstraints)
        {
            FilterId = filterId;
            UserConstraints = userConstraints;
            // Starts as an empty list named "filterResults".
            ResultSet = new ElementList("filterResults");
        }

        internal long FilterId { get; private set; }

        internal ElementList UserConstraints { get; private set; }

        internal Meldanix.Types.ElementList ResultSet { get; set; }
    }
}
