using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// The settings of one keyword type on one folder type: a row of foldtypexkeyword.
    /// </summary>
    public class FolderTypeXKeywordType : CoreDataObjectContainerDataSourceBased<foldtypexkeyword>, IKeywordTypeXTypeContainer
    {
        public long KeywordTypeID
        {
            get { return dataObject.keytypenum; }
        }

        public long FolderTypeID
        {
            get { return dataObject.foldertypenum; }
        }

        public long KeywordTypeContainerID
        {
            get { return FolderTypeID; }
        }

        public long SequenceNumber
        {
            get { return dataObject.seqnum; }
        }

        public bool NewDocRequired
        {
            get { return dataObject.keyreq != 0; }
        }

        /// <summary>
        /// foldtypexkeyword keeps one requirement (keyreq, for new documents); it has no retrieval
        /// column as itemtypexkeyword has, so a folder type requires no keyword for retrieval.
        /// </summary>
        public bool RetrievalRequired
        {
            get { return false; }
        }
    }
}
