namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// How a document opened in an editor may be saved: as a revision, as a new document, over the original.
    /// </summary>
    public class DocumentSaveOptionsModel : ModelBase
    {
        public DocumentSaveOptionsModel()
        {
        }
        public DocumentSaveOptionsModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public bool IsRevisable
        {
            get { return GetValue<bool>("IsRevisable"); }
            set { SetValue("IsRevisable", value); }
        }
        public bool CanCreate
        {
            get { return GetValue<bool>("CanCreate"); }
            set { SetValue("CanCreate", value); }
        }
        public bool CanModifyOriginal
        {
            get { return GetValue<bool>("CanModifyOriginal"); }
            set { SetValue("CanModifyOriginal", value); }
        }
        public bool AssumeRevision
        {
            get { return GetValue<bool>("AssumeRevision"); }
            set { SetValue("AssumeRevision", value); }
        }
    }
}
