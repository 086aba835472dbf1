using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Read-only wrapper over a docpopurl row; every property reads straight through to the row.
    /// </summary>
    internal class DocPopUrl : WFCoreDataObjectContainer<docpopurl>, IDocPopUrl
    {
        #region public (de)constructors

        public DocPopUrl(string dataSourceName, docpopurl dbDocPopUrl)
            : base(dataSourceName, dbDocPopUrl)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(dbDocPopUrl, "dbDocPopUrl");
        }
        #endregion

        #region public properties
        /// <summary>
        /// The unique ID of this doc pop Url within the datasource.
        /// </summary>
        public long ID
        {
            get { return dataObject.docpopurlnum; }
        }

        /// <summary>
        /// The name of this doc pop Url.
        /// </summary>
        public string Name
        {
            get { return dataObject.docpopurlname; }
        }

        /// <summary>
        /// The URL format string itself.
        /// </summary>
        public string URL
        {
            // Returned as stored; any placeholders in the format are filled by the caller.
            get { return dataObject.docpopurlstring; }
        }

        #endregion
    }
}
