using System;
using FenteLor;
using Meldanix.Data.Legacy;


namespace Meldanix.Core
{
    /// <summary>
    /// Class for holding allowBinFiletype information.
    /// </summary>
    public sealed class AllowedFileType : CoreDataObjectContainerDataSourceBased<itemtypexfiletype>
    {

        /// <summary>
        /// A compile-time error blocks direct use of this constructor, and a data source name is
        /// required.
        /// </summary>
        [Obsolete("Do not use", true)]
        public AllowedFileType()
        {
             //Intentionally Empty.
        }

        /// <summary>
        /// Ties the record to its data source. The setters are internal, so only this assembly
        /// fills in the ids and flags.
        /// </summary>
        public AllowedFileType(string dataSourceName)
        {
            this.DataSourceName = dataSourceName;
        }

        /// <summary>
        /// Returns the file type ID that allowed on that document type
        /// </summary>
        public long FileTypeID
        {
            get { return dataObject.filetypenum; }
            internal set { dataObject.filetypenum = value; }
        }

        /// <summary>
        /// Returns the document type id that the file type is allowed on
        /// </summary>
        public long DocumentTypeID
        {
            get { return dataObject.itemtypenum; }
            internal set { dataObject.itemtypenum = value; }
        }

        /// <summary>
        /// Returns the flags for this association between the file type and document type
        /// </summary>
        public long Flags
        {
            get { return dataObject.flags; }
            internal set { dataObject.flags = value; }
        }


    }
}
