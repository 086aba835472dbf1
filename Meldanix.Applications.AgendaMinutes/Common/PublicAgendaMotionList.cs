namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>The motions of one agenda item or section, as the public access site shows them.</summary>
    public class PublicAgendaMotionList : System.Collections.Generic.List<Meldanix.Core.Applications.AgendaMinutes.Data.MinutesMotion> {
    }
}
