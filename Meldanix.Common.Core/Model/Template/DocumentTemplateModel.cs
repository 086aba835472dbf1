/*
 * Holds a document template's ids, default document type, group name, icon and name in a new
 * backing element; unset ids read 0 and the flag reads false.
 */
namespace Meldanix.Common.Core.Model.Template
{
    public class DocumentTemplateModel : ModelBase
    {
        public long Id
        {
            get { return GetValue<long>("Id"); }
            set { SetValue("Id", value); }
        }
        public long TemplateDocumentId
        {
            get { return GetValue<long>("TemplateDocumentId"); }
            set { SetValue("TemplateDocumentId", value); }
        }
        public long DefaultDocumentTypeId
        {
            get { return GetValue<long>("DefaultDocumentTypeId"); }
            set { SetValue("DefaultDocumentTypeId", value); }
        }
        /// <summary>
        /// A stored string such as "True" is converted to bool with the invariant culture.
        /// </summary>
        public bool IsOnlyDefaultDocType
        {
            get { return GetValue<bool>("IsOnlyDefaultDocType"); }
            set { SetValue("IsOnlyDefaultDocType", value); }
        }
        public string DocumentTypeGroupName
        {
            get { return GetValue<string>("DocumentTypeGroupName"); }
            set { SetValue("DocumentTypeGroupName", value); }
        }
        public long IconId
        {
            get { return GetValue<long>("IconId"); }
            set { SetValue("IconId", value); }
        }
        /// <summary>
        /// Typed object, so the stored value comes back as stored, with no conversion, and null
        /// when unset.
        /// </summary>
        public object Name
        {
            get { return GetValue<object>("Name"); }
            set { SetValue("Name", value); }
        }
    }
}
