namespace Meldanix.Common.Core.Model.DocumentPacket
{
    public class PacketTemplateModel : ModelBase
    {
        public int DocumentTypeId
        {
            get { return GetValue<int>("DocumentTypeId"); }
            set { SetValue("DocumentTypeId", value); }
        }
        public object FileType
        {
            get { return GetValue<object>("FileType"); }
            set { SetValue("FileType", value); }
        }
        public object Privileges
        {
            get { return GetValue<object>("Privileges"); }
            set { SetValue("Privileges", value); }
        }
    }
}
