using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.PaperlessRegistrationForms
{
    /// <summary>
    /// A list of prf packet xufform objects
    /// </summary>
    public sealed class PrfPacketXufformList : DataObjectList<PrfPacketXufform>
    {
    }
}
