/*
 * Exposes a packet job's names, numeric ids, status and document date as values read and written
 * by string key on a ModelBase.
 */
namespace Meldanix.Common.Core.Model.DocumentPacket
{
    /// <summary>
    /// Declares no constructor, so only the implicit parameterless one exists, and no existing
    /// element can be passed in.
    /// </summary>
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
        /// <summary>
        /// Typed as object, so any value can be stored. A caller needs a cast or ToString to use it
        /// as text.
        /// </summary>
        public object UserName
        {
            get { return GetValue<object>("UserName"); }
            set { SetValue("UserName", value); }
        }
        public long JobNum
        {
            get { return GetValue<long>("JobNum"); }
            set { SetValue("JobNum", value); }
        }
        public long UserNum
        {
            get { return GetValue<long>("UserNum"); }
            set { SetValue("UserNum", value); }
        }
        public long TemplateNum
        {
            get { return GetValue<long>("TemplateNum"); }
            set { SetValue("TemplateNum", value); }
        }
        public long ArchiveDocTypeId
        {
            get { return GetValue<long>("ArchiveDocTypeId"); }
            set { SetValue("ArchiveDocTypeId", value); }
        }
        /// <summary>
        /// A raw long with no enum cast; the class gives its numbers no meaning.
        /// </summary>
        public long Status
        {
            get { return GetValue<long>("Status"); }
            set { SetValue("Status", value); }
        }
        public System.DateTime DocumentDate
        {
            get { return GetValue<System.DateTime>("DocumentDate"); }
            set { SetValue("DocumentDate", value); }
        }
    }
}
