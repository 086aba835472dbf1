namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// What the PDF viewer needs to know of a rendition: whether it has notes.
    /// </summary>
    public class PDFViewerTypeModel : ModelBase
    {
        public PDFViewerTypeModel()
        {
        }
        public PDFViewerTypeModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public bool IsNoteExist
        {
            get { return GetValue<bool>("IsNoteExist"); }
            set { SetValue("IsNoteExist", value); }
        }
    }
}
