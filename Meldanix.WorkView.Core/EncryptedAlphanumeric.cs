/*
 * Wraps an rmencryptedalpha row as an IEncryptedAlphanumeric, exposing its ID, value text and
 * source attribute ID. It stores the data source name after rejecting a blank one.
 */
using Meldanix.Common;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
    public class EncryptedAlphanumeric : BasicDataObjectContainer<rmencryptedalpha>, IEncryptedAlphanumeric
    {
        internal EncryptedAlphanumeric(string dataSourceName, rmencryptedalpha dataObject) : base(dataObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            DataSourceName = dataSourceName;
        }

        public string DataSourceName { get; private set; }

        #region IEncryptedAlphanumeric Members

        public long ID
        {
            // ID and Value map to the memoid and memo columns, and every setter writes straight
            // into the wrapped row.
            get { return DataObject.memoid; }
            set { DataObject.memoid = value; }
        }

        public string Value
        {
            get { return DataObject.memo; }
            set { DataObject.memo = value; }
        }

        public long SourceAttrID
        {
            get { return DataObject.sourceattrid; }
            set { DataObject.sourceattrid = value; }
        }

        #endregion
    }
}
