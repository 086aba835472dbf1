/*
 * Carries the parameters of a page image request: the document, revision, rendition and page IDs,
 * the requested height and width, a text encoding and an optional overlay choice.
 */
namespace Meldanix.Common.Core.Model.Document
{
    public class GetImagePageDataModel : ModelBase
    {
        public long DocumentID
        {
            get { return GetValue<long>("DocumentID"); }
            set { SetValue("DocumentID", value); }
        }
        /// <summary>
        /// PageID is a long like the other IDs, and nothing here checks that it belongs to the
        /// given document.
        /// </summary>
        public long PageID
        {
            get { return GetValue<long>("PageID"); }
            set { SetValue("PageID", value); }
        }
        public long RenditionID
        {
            get { return GetValue<long>("RenditionID"); }
            set { SetValue("RenditionID", value); }
        }
        public long RequestedHeight
        {
            get { return GetValue<long>("RequestedHeight"); }
            set { SetValue("RequestedHeight", value); }
        }
        /// <summary>
        /// RequestedWidth is an int while RequestedHeight is a long, so the two are read with
        /// different GetValue types.
        /// </summary>
        public int RequestedWidth
        {
            get { return GetValue<int>("RequestedWidth"); }
            set { SetValue("RequestedWidth", value); }
        }
        public long RevisionID
        {
            get { return GetValue<long>("RevisionID"); }
            set { SetValue("RevisionID", value); }
        }
        /// <summary>
        /// TextEncoding is a raw int, and this class does not map it to a System.Text.Encoding
        /// object.
        /// </summary>
        public int TextEncoding
        {
            get { return GetValue<int>("TextEncoding"); }
            set { SetValue("TextEncoding", value); }
        }
        /// <summary>The caller's choice of the overlay; null when the request does not say.</summary>
        public bool? UseOverlay
        {
            get { return GetValue<bool?>("UseOverlay"); }
            set { SetValue("UseOverlay", value); }
        }
        public GetImagePageDataModel()
        {
        }
        public GetImagePageDataModel(Meldanix.Types.Element arg0)
            : base(arg0)
        {
        }
    }
}
