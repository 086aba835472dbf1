/*
 * Wraps one classifynbdoctypes row, linking a document type (clsdoctypenum) to a learned keyword
 * (nbkeywordnum) with its document count; every property passes straight through to the base's
 * dataObject.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// How many documents of a classifier document type held a key phrase: one row of the classifynbdoctypes table.
    /// </summary>
    public class ClassifyNBDocType : CoreDataObjectContainerDataSourceBased<classifynbdoctypes>
    {
        public ClassifyNBDocType() { }

        /// <summary>
        /// Leaves ID unset, so clnbdoctypenum keeps whatever the base's dataObject starts with
        /// until it is assigned.
        /// </summary>
        public ClassifyNBDocType(long docTypeId, long keywordId, long numberOfDocuments)
        {
            DocTypeID = docTypeId;
            KeywordID = keywordId;
            NumberOfDocuments = numberOfDocuments;
        }

        public long ID
        {
            get { return base.dataObject.clnbdoctypenum; }
            set { base.dataObject.clnbdoctypenum = value; }
        }

        public long DocTypeID
        {
            get { return base.dataObject.clsdoctypenum; }
            set { base.dataObject.clsdoctypenum = value; }
        }

        /// <summary>
        /// This field matches ClassifyNBKeyword.ID, since both use nbkeywordnum, and that is how a
        /// count is joined to its key phrase.
        /// </summary>
        public long KeywordID
        {
            get { return base.dataObject.nbkeywordnum; }
            set { base.dataObject.nbkeywordnum = value; }
        }

        public long NumberOfDocuments
        {
            get { return base.dataObject.nbnbrdocs; }
            set { base.dataObject.nbnbrdocs = value; }
        }
    }
}
