namespace Meldanix.Common.Core.Model.DocumentPacket
{
    public class DocumentPacketJobModel : ModelBase
    {
        public string ArchiveDocTypeName
        {
            get { return GetValue<string>("ArchiveDocTypeName"); }
            set { SetValue("ArchiveDocTypeName", value); }
        }
        public string TemplateName
        {
            get { return GetValue<string>("TemplateName"); }
            set { SetValue("TemplateName", value); }
        }
        public object UserName
        {
            get { return GetValue<object>("UserName"); }
            set { SetValue("UserName", value); }
        }
    }
}
