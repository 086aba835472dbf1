/*
 * Exposes a packet template's document type, file type, privileges, name, id, header and footer
 * text, and flags as values read and written by string key.
 */
namespace Meldanix.Common.Core.Model.DocumentPacket
{
    /// <summary>
    /// Declares no constructor, so only the implicit parameterless one exists.
    /// </summary>
    public class PacketTemplateModel : ModelBase
    {
        public long DocumentTypeId
        {
            get { return GetValue<long>("DocumentTypeId"); }
            set { SetValue("DocumentTypeId", value); }
        }
        /// <summary>
        /// Typed as object, so any value can be stored and it is returned uncast.
        /// </summary>
        public object FileType
        {
            get { return GetValue<object>("FileType"); }
            set { SetValue("FileType", value); }
        }
        /// <summary>
        /// Privileges and Flags are plain longs with no enum cast, so their bits are left for
        /// callers to interpret.
        /// </summary>
        public long Privileges
        {
            get { return GetValue<long>("Privileges"); }
            set { SetValue("Privileges", value); }
        }
        public string TemplateName
        {
            get { return GetValue<string>("TemplateName"); }
            set { SetValue("TemplateName", value); }
        }
        public long TemplateId
        {
            get { return GetValue<long>("TemplateId"); }
            set { SetValue("TemplateId", value); }
        }
        public string HeaderText
        {
            get { return GetValue<string>("HeaderText"); }
            set { SetValue("HeaderText", value); }
        }
        public string FooterText
        {
            get { return GetValue<string>("FooterText"); }
            set { SetValue("FooterText", value); }
        }
        public long Flags
        {
            get { return GetValue<long>("Flags"); }
            set { SetValue("Flags", value); }
        }
    }
}
