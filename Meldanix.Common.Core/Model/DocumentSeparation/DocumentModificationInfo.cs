/*
 * Carries a single page modification as typed properties over ModelBase's keyed store, each
 * property using its own name as its key. These are the item type of DocumentModel.Modifications,
 * where they are applied in list order.
 */
namespace Meldanix.Common.Core.Model.DocumentSeparation
{
    /// <summary>
    /// One modification of a document's pages: a page added (new, from an uploaded file, or taken
    /// from another document), replaced, deleted, moved, rotated or flipped.
    /// </summary>
    public class DocumentModificationInfo : ModelBase
    {
        public DocumentModificationInfo()
        {
        }
        /// <summary>
        /// Wraps an element received from a client so that its stored values read back through the
        /// properties below.
        /// </summary>
        public DocumentModificationInfo(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public DocumentModificationType ModificationType
        {
            // DocumentModificationType is long-based and PageDeleted shares the value 3 with
            // DeletePage, so a delete reads back as the same value whichever name set it.
            get { return GetValue<DocumentModificationType>("ModificationType"); }
            set { SetValue("ModificationType", value); }
        }
        public long DocumentId
        {
            get { return GetValue<long>("DocumentId"); }
            set { SetValue("DocumentId", value); }
        }
        public long RevisionId
        {
            get { return GetValue<long>("RevisionId"); }
            set { SetValue("RevisionId", value); }
        }
        public long FileTypeId
        {
            get { return GetValue<long>("FileTypeId"); }
            set { SetValue("FileTypeId", value); }
        }
        public int OriginalPageNumber
        {
            get { return GetValue<int>("OriginalPageNumber"); }
            set { SetValue("OriginalPageNumber", value); }
        }
        /// <summary>
        /// Origin, Destination, PageNumber and OriginalPageNumber are plain ints with no range
        /// check here, and nothing in this class ties them to a document's page count.
        /// </summary>
        public int Destination
        {
            get { return GetValue<int>("Destination"); }
            set { SetValue("Destination", value); }
        }
        public int Origin
        {
            get { return GetValue<int>("Origin"); }
            set { SetValue("Origin", value); }
        }
        public int PageNumber
        {
            get { return GetValue<int>("PageNumber"); }
            set { SetValue("PageNumber", value); }
        }
        /// <summary>
        /// A plain string with no format check, so it holds whatever the sender put there.
        /// </summary>
        public string StreamedFileId
        {
            get { return GetValue<string>("StreamedFileId"); }
            set { SetValue("StreamedFileId", value); }
        }
        public Meldanix.PageFlip Flip
        {
            get { return GetValue<Meldanix.PageFlip>("Flip"); }
            set { SetValue("Flip", value); }
        }
        public Meldanix.PageRotation Rotation
        {
            get { return GetValue<Meldanix.PageRotation>("Rotation"); }
            set { SetValue("Rotation", value); }
        }
        public Meldanix.Core.PageDataSource PageDataSource
        {
            get { return GetValue<Meldanix.Core.PageDataSource>("PageDataSource"); }
            set { SetValue("PageDataSource", value); }
        }
    }
}
