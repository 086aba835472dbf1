/*
 * Exposes a custom query entry's template id, query id, flags and name as values read and written
 * by string key.
 */
namespace Meldanix.Common.Core.Model.DocumentPacket
{
    /// <summary>
    /// Declares no constructor, so it has only the implicit parameterless one and cannot be built
    /// around an existing element.
    /// </summary>
    public class DocPacketCustomQueryModel : ModelBase
    {
        public long TemplateID
        {
            get { return GetValue<long>("TemplateID"); }
            set { SetValue("TemplateID", value); }
        }
        public long CustomQueryID
        {
            get { return GetValue<long>("CustomQueryID"); }
            set { SetValue("CustomQueryID", value); }
        }
        public long Flags
        {
            get { return GetValue<long>("Flags"); }
            set { SetValue("Flags", value); }
        }
        public string CustomQueryName
        {
            get { return GetValue<string>("CustomQueryName"); }
            set { SetValue("CustomQueryName", value); }
        }
    }
}
