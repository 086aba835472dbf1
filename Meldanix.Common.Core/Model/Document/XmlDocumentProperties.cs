namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// An XSL style sheet an XML document can be shown with.
    /// </summary>
    public class XmlDocumentProperties : ModelBase
    {
        public XmlDocumentProperties()
        {
        }
        public XmlDocumentProperties(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public long Id
        {
            get { return GetValue<long>("Id"); }
            set { SetValue("Id", value); }
        }
        public string StyleSheetName
        {
            get { return GetValue<string>("StyleSheetName"); }
            set { SetValue("StyleSheetName", value); }
        }
    }
}
