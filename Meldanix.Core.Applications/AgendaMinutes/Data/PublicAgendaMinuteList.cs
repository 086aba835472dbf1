using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// The minutes of one agenda item or section, as returned for public access.
    /// </summary>
    public class PublicAgendaMinuteList : DataObjectList<Minute>
    {
    }
}
