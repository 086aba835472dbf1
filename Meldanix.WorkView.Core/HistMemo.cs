/*
 * Wraps an rmhistmemo data object, exposing its memo text and a settable memo ID, and keeps the
 * name of the data source it belongs to.
 */
using Meldanix.Common;
using FenteLor;
using Guard = Meldanix.Common.Guard;
namespace Meldanix.WorkView.Core
{
    internal class HistMemo : BasicDataObjectContainer<rmhistmemo>, IHistMemo
    {
        internal HistMemo(string dataSourceName, rmhistmemo dataObject)
            : base(dataObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            DataSourceName = dataSourceName;
        }

        /// <summary>
        /// The data source name for the data source where this HistMemo lives.
        /// </summary>
        public string DataSourceName { get; private set; }

        public long ID
        {
            get
            {
                return DataObject.memoid;
            }
            // Unlike Memo, ID can be set; the value is written into the wrapped data object rather
            // than kept in this wrapper.
            set
            {
                DataObject.memoid = value;
            }
        }

        public string Memo
        {
            get
            {
                return DataObject.memo;
            }
        }
    }
}
