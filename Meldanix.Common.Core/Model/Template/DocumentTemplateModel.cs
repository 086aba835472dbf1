namespace Meldanix.Common.Core.Model.Template
{
    public class DocumentTemplateModel : ModelBase
    {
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
        public object Name
        {
            get { return GetValue<object>("Name"); }
            set { SetValue("Name", value); }
        }
    }
}
