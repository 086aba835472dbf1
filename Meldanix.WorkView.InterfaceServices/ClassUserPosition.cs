/*
 * Wraps one rmclassuserposition row, which holds the saved window position and size for a user and
 * class. Each column is exposed as a typed property that reads or writes the row directly. Setters
 * change only the wrapped row in memory. ClassUserPositionService stores the values by taking a
 * copy through GetDataObjectCopy and passing that copy to data access. DataSourceName records
 * which data source the row belongs to.
 */
using Meldanix.Common;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.InterfaceServices.Interfaces;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.InterfaceServices
{
    /// <summary>
    /// A stateful object used to store the position and size of the screen for a given user and class.
    /// </summary>
    internal class ClassUserPosition : BasicDataObjectContainer<rmclassuserposition>, IClassUserPosition, IDataObjectContainer<rmclassuserposition>
    {
        /// <summary>
        /// The base constructor rejects a null row before the data source name is checked here, so
        /// a null row fails first even when the name is also invalid.
        /// </summary>
        internal ClassUserPosition(string dataSourceName, rmclassuserposition dataObject) :
            base(dataObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            DataSourceName = dataSourceName;
        }

        /// <inheritdoc />
        public string DataSourceName { get; private set; }

        /// <inheritdoc />
        [DatabaseColumn("classuserid")]
        public long ID
        {
            // ID is the classuserid key column; ClassUserPositionService fills it from
            // KeyGenerator when it inserts a new row.
            get { return DataObject.classuserid; }
            set { DataObject.classuserid = value; }
        }

        /// <inheritdoc />
        [DatabaseColumn("classid")]
        public long ClassID
        {
            get { return DataObject.classid; }
            set { DataObject.classid = value; }
        }

        /// <inheritdoc />
        [DatabaseColumn("usernum")]
        public long UserID
        {
            get { return DataObject.usernum; }
            set { DataObject.usernum = value; }
        }

        /// <inheritdoc />
        [DatabaseColumn("appid")]
        public long AppID
        {
            get { return DataObject.appid; }
            set { DataObject.appid = value; }
        }

        /// <inheritdoc />
        [DatabaseColumn("xpos")]
        public long Xpos
        {
            // Xpos, Ypos, Width and Height are plain longs with no range check here, so any stored
            // number is returned and accepted as is.
            get { return DataObject.xpos; }
            set { DataObject.xpos = value; }
        }

        /// <inheritdoc />
        [DatabaseColumn("ypos")]
        public long Ypos
        {
            get { return DataObject.ypos; }
            set { DataObject.ypos = value; }
        }

        /// <inheritdoc />
        [DatabaseColumn("width")]
        public long Width
        {
            get { return DataObject.width; }
            set { DataObject.width = value; }
        }

        /// <inheritdoc />
        [DatabaseColumn("height")]
        public long Height
        {
            get { return DataObject.height; }
            set { DataObject.height = value; }
        }
    }
}
