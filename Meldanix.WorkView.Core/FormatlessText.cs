using Meldanix.Common;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Represents formatless text.
    /// This class supports the product infrastructure and is not intended to be used directly from your code.
    /// </summary>
    public class FormatlessText : BasicDataObjectContainer<rmformatlesstext>, IFormatlessText
    {
        /// <summary>
        /// Represents formatless text.
        /// This class supports the product infrastructure and is not intended to be used directly from your code.
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="dataObject"></param>
        internal FormatlessText(string dataSourceName, rmformatlesstext dataObject)
            : base(dataObject)
        {
            // A blank or whitespace-only name is rejected, not just null or empty.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            DataSourceName = dataSourceName;
        }

        #region Properties

        public string DataSourceName { get; private set; }

        /// <summary>
        /// Gets or sets the unique identifier for this object.
        /// </summary>
        public long ID
        {
            // The id and text come from the memo columns of the row.
            get { return DataObject.memoid; }
            set { DataObject.memoid = value; }
        }

        /// <summary>
        /// Gets or sets the text string.
        /// </summary>
        public string Value
        {
            // Plain text with no markup; any formatting goes in FormattedText.
            get { return DataObject.memo; }
            set { DataObject.memo = value; }
        }

        /// <summary>
        /// Gets or sets the ID of the source attribute.
        /// </summary>
        public long SourceAttrID
        {
            get { return DataObject.sourceattrid; }
            set { DataObject.sourceattrid = value; }
        }

        #endregion Properties
    }
}
