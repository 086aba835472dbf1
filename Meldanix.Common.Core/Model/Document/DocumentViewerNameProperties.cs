namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// A document's ID and the name the viewer shows for it (decorated with its revision count).
    /// </summary>
    public class DocumentViewerNameProperties : ModelBase
    {
        public DocumentViewerNameProperties()
        {
        }
        public DocumentViewerNameProperties(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public long DocumentID
        {
            get { return GetValue<long>("DocumentID"); }
            set { SetValue("DocumentID", value); }
        }
        public string DocumentName
        {
            get { return GetValue<string>("DocumentName"); }
            set { SetValue("DocumentName", value); }
        }
        public string DocumentNameDecorated
        {
            get { return GetValue<string>("DocumentNameDecorated"); }
            set { SetValue("DocumentNameDecorated", value); }
        }
    }
}
