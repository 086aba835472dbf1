/*
 * Describes one document produced by document separation: its batch, type, file type, date,
 * keywords and the ordered page modifications that build it, all kept in ModelBase's keyed store.
 * Keywords are exposed as the raw ElementList, while Modifications is wrapped as a typed list of
 * DocumentModificationInfo.
 */
namespace Meldanix.Common.Core.Model.DocumentSeparation
{
    public class DocumentModel : ModelBase
    {
        public Meldanix.Common.Core.ModelListBase<Meldanix.Common.Core.Model.DocumentSeparation.DocumentModel> AsEnumerable()
        {
            throw new System.NotImplementedException();
        }
        public long BatchId
        {
            get { return GetValue<long>("BatchId"); }
            set { SetValue("BatchId", value); }
        }
        public System.Reflection.Assembly ClientName
        {
            get { return GetValue<System.Reflection.Assembly>("ClientName"); }
            set { SetValue("ClientName", value); }
        }
        public string Comments
        {
            get { return GetValue<string>("Comments"); }
            set { SetValue("Comments", value); }
        }
        public System.DateTime DocumentDate
        {
            get { return GetValue<System.DateTime>("DocumentDate"); }
            set { SetValue("DocumentDate", value); }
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
        public long FileTypeId
        {
            get { return GetValue<long>("FileTypeId"); }
            set { SetValue("FileTypeId", value); }
        }
        public string KeywordGUID
        {
            get { return GetValue<string>("KeywordGUID"); }
            set { SetValue("KeywordGUID", value); }
        }
        /// <summary>
        /// Kept as an untyped ElementList, so callers wrap or read the keyword elements themselves.
        /// </summary>
        public Meldanix.Types.ElementList Keywords
        {
            get { return GetValue<Meldanix.Types.ElementList>("Keywords"); }
            set { SetValue("Keywords", value); }
        }
        /// <summary>
        /// The modifications of the document's pages, in the order they are to be applied.
        /// </summary>
        public Meldanix.Common.Core.ModelListBase<DocumentModificationInfo> Modifications
        {
            // Each read builds a new ModelListBase wrapper around the stored ElementList, so two
            // reads return different wrapper objects.
            get { return new Meldanix.Common.Core.ModelListBase<DocumentModificationInfo>(GetValue<Meldanix.Types.ElementList>("Modifications")); }
            // Stores the list's backing ElementList rather than the wrapper, and the
            // null-conditional access stores null when null is assigned.
            set { SetValue("Modifications", value?.BackingElementList); }
        }
        public DocumentModel()
        {
        }
        /// <summary>
        /// Wraps an existing element, so the properties read whatever that element already holds
        /// under each key.
        /// </summary>
        public DocumentModel(Meldanix.Types.Element arg0)
            : base(arg0)
        {
        }
    }
}
