/*
 * Wraps one classifydoctypes row, with each property mapping to a column of the inherited
 * dataObject; the linked OnBase document type is stored in itemtypenum. HasGuid is derived from
 * GUID and is not a column of its own.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// A classifier document type, tied to an OnBase document type: one row of the
    /// classifydoctypes table.
    /// </summary>
    public class ClassifyDocType : CoreDataObjectContainerDataSourceBased<classifydoctypes>
    {
        public ClassifyDocType() { }

        public long ID
        {
            get { return base.dataObject.clsdoctypenum; }
            set { base.dataObject.clsdoctypenum = value; }
        }

        public string Name
        {
            get { return base.dataObject.clsdoctypename; }
            set { base.dataObject.clsdoctypename = value; }
        }

        public long OnBaseDocTypeID
        {
            get { return base.dataObject.itemtypenum; }
            set { base.dataObject.itemtypenum = value; }
        }

        public string GUID
        {
            get { return base.dataObject.clsdoctypeguid; }
            set { base.dataObject.clsdoctypeguid = value; }
        }

        public bool HasGuid
        {
            // Both null and an empty string count as no GUID, while a value made only of spaces
            // still counts as one.
            get { return !string.IsNullOrEmpty(GUID); }
        }
    }
}
