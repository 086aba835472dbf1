/*
 * Carries the values that describe one document's pages: the document, document type, revision,
 * rendition, file type and bitmap IDs, a status, whether the revision and the rendition are the
 * latest, the document name and a count. Every property reads and writes its value under a key
 * equal to its own name, so changing a key string changes which stored value the property sees.
 */
namespace Meldanix.Common.Core.Model.Canvas
{
    public class PagesMetaData : ModelBase
    {
        public PagesMetaData()
        {
        }
        /// <summary>
        /// Wraps an existing element, passed on to ModelBase, so the properties read the values it
        /// already holds.
        /// </summary>
        public PagesMetaData(Meldanix.Types.Element arg0)
            : base(arg0)
        {
        }
        public long DocumentId
        {
            get { return GetValue<long>("DocumentId"); }
            set { SetValue("DocumentId", value); }
        }
        public long DocumentTypeId
        {
            get { return GetValue<long>("DocumentTypeId"); }
            set { SetValue("DocumentTypeId", value); }
        }
        public long RevisionId
        {
            get { return GetValue<long>("RevisionId"); }
            set { SetValue("RevisionId", value); }
        }
        public long RenditionId
        {
            get { return GetValue<long>("RenditionId"); }
            set { SetValue("RenditionId", value); }
        }
        public long FileTypeId
        {
            get { return GetValue<long>("FileTypeId"); }
            set { SetValue("FileTypeId", value); }
        }
        /// <summary>
        /// Status is read through GetValue with the Meldanix.DocumentStatus enum type directly,
        /// unlike DocumentLockProperties, which stores its enums as long.
        /// </summary>
        public Meldanix.DocumentStatus Status
        {
            get { return GetValue<Meldanix.DocumentStatus>("Status"); }
            set { SetValue("Status", value); }
        }
        public bool IsLatestRendition
        {
            get { return GetValue<bool>("IsLatestRendition"); }
            set { SetValue("IsLatestRendition", value); }
        }
        public bool IsLatestRevision
        {
            get { return GetValue<bool>("IsLatestRevision"); }
            set { SetValue("IsLatestRevision", value); }
        }
        public string DocumentName
        {
            get { return GetValue<string>("DocumentName"); }
            set { SetValue("DocumentName", value); }
        }
        public long BitmapId
        {
            get { return GetValue<long>("BitmapId"); }
            set { SetValue("BitmapId", value); }
        }
        public long Count
        {
            get { return GetValue<long>("Count"); }
            set { SetValue("Count", value); }
        }
    }
}
