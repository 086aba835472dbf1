/*
 * Read-only IDocFolderDocType view over an rmdocfolderdoctype row that links a document folder to
 * a document type, with its key map and sequence. Each property names its source column through
 * DatabaseColumn.
 */
using System;

using FenteLor;
using Meldanix.WorkView.Attributes;

namespace Meldanix.WorkView.Core
{
    internal class DocFolderDocType : BasicDataObjectContainer<rmdocfolderdoctype>, IDocFolderDocType
    {
        internal DocFolderDocType(rmdocfolderdoctype dataObject) : base(dataObject)
        {
        }

        #region IDocFolderDocType Members

        [DatabaseColumn("docfolderdoctypeid")]
        public Int64 ID
        {
            get { return DataObject.docfolderdoctypeid; }
        }

        [DatabaseColumn("docfolderid")]
        public Int64 DocFolderID
        {
            get { return DataObject.docfolderid; }
        }

        [DatabaseColumn("itemtypenum")]
        public Int64 DocTypeID
        {
            // The document type ID comes from the itemtypenum column, not from a column of the
            // same name.
            get { return DataObject.itemtypenum; }
        }

        [DatabaseColumn("keymapid")]
        public Int64 KeyMapID
        {
            get { return DataObject.keymapid; }
        }

        [DatabaseColumn("sequenceid")]
        public Int64 SequenceID
        {
            get { return DataObject.sequenceid; }
        }

        #endregion
    }
}
