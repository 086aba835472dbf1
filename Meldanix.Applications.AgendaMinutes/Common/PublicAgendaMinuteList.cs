namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>The minutes of one agenda item or section, as the public access site shows them.</summary>
    public class PublicAgendaMinuteList : System.Collections.Generic.List<Meldanix.Core.Applications.AgendaMinutes.Data.Minute> {
    }
}
