using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.ShareBaseClient.ShareBaseClasses
{
    /// <summary>
    /// This class is used to define index information for a resource being imported into OnBase.
    /// </summary>
    public class ShareBaseImportKeyword : DataObjectContainer<sbdocimportkeywords>
    {
        /// <summary>
        /// Gets or sets the monitor ID.
        /// </summary>
        /// <value>
        /// The monitor ID.
        /// </value>
        public long MonitorID
        {
            get { return dataObject.sbmonitornum; }
            set { dataObject.sbmonitornum = value; }
        }

        /// <summary>
        /// Gets or sets the keyword number.
        /// </summary>
        /// <value>
        /// The keyword identifier.
        /// </value>
        public long KeywordNum
        {
            get { return dataObject.keywordnum; }
            set { dataObject.keywordnum = value; }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public string Value
        {
            // Reads and writes the normkeyvalue column directly, without any conversion.
            get { return dataObject.normkeyvalue; }
            set { dataObject.normkeyvalue = value; }
        }
    }
}
