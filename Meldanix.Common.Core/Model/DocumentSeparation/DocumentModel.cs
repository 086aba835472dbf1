namespace Meldanix.Common.Core.Model.DocumentSeparation
{
    public class DocumentModel
    {
        public Meldanix.Common.Core.ModelListBase<Meldanix.Common.Core.Model.DocumentSeparation.DocumentModel> AsEnumerable()
        {
            throw new System.NotImplementedException();
        }
        public long BatchId { get; set; }
        public System.Reflection.Assembly ClientName { get; set; }
        public string Comments { get; set; }
        public System.DateTime DocumentDate { get; set; }
        public long DocumentId { get; set; }
        public long DocumentTypeId { get; set; }
        public long FileTypeId { get; set; }
        public string KeywordGUID { get; set; }
        public object Keywords { get; set; }
        public object Modifications { get; set; }
        public DocumentModel()
        {
        }
        public DocumentModel(Meldanix.Types.Element arg0)
        {
        }
    }
}
