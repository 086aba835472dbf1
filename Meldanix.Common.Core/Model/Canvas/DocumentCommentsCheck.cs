namespace Meldanix.Common.Core.Model.Canvas
{
    /// <summary>
    /// Whether revision comments are allowed or required for a document (or, with no document ID,
    /// for a new document of a type); the client sends the IDs and receives the answers on the
    /// same element.
    /// </summary>
    public class DocumentCommentsCheck : ModelBase
    {
        public DocumentCommentsCheck()
        {
        }
        public DocumentCommentsCheck(Meldanix.Types.Element arg0)
            : base(arg0)
        {
        }
        public bool AllowComments
        {
            get { return GetValue<bool>("AllowComments"); }
            set { SetValue("AllowComments", value); }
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
        public bool NewDocumentsRequireComments
        {
            get { return GetValue<bool>("NewDocumentsRequireComments"); }
            set { SetValue("NewDocumentsRequireComments", value); }
        }
        public bool RequireComments
        {
            get { return GetValue<bool>("RequireComments"); }
            set { SetValue("RequireComments", value); }
        }
    }
}
