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
    }
}
