using Schema = FenteLor;
using System;
using Meldanix.Common;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Memo is a note that is stored in the RMMEMO table in the database.
    /// </summary>
    public class Memo :
        BasicDataObjectContainer<Schema.rmmemo>,
        IMemo,
        Meldanix.ICoreObjectIndexedById
    {
        /// <summary>
        /// The data source name is checked before it is stored, so a null, empty or whitespace name
        /// fails construction and no Memo is created with it.
        /// </summary>
        internal Memo( string dataSourceName, Schema.rmmemo dataObject )
            :
            base( dataObject )
        {
            Guard.StringIsNotNullOrWhitespace( dataSourceName, "dataSourceName" );
            DataSourceName = dataSourceName;
        }

        /// <summary>
        /// Gets DataSourceName
        /// </summary>
        public string DataSourceName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the ID
        /// </summary>
        public Int64 ID
        {
            // Reads and writes go straight to the underlying row with no validation, so changes
            // here change the stored record.
            get { return DataObject.memoid; }
            set { DataObject.memoid = value; }
        }

        /// <summary>
        /// Gets or sets the value
        /// </summary>
        public string Value
        {
            // Holds the note text; null or empty values are passed through unchanged.
            get { return DataObject.memo; }
            set { DataObject.memo = value; }
        }

        /// <summary>
        /// Gets or sets the SourceAttrID
        /// </summary>
        public Int64 SourceAttrID
        {
            get { return DataObject.sourceattrid; }
            set { DataObject.sourceattrid = value; }
        }
    }
}
