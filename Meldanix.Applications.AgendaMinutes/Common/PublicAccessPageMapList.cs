namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>The public access site's page map: which page each requested page is sent to.</summary>
    public class PublicAccessPageMapList : System.Collections.Generic.List<Meldanix.Applications.AgendaMinutes.Common.Model.AgendaPublicAccessPageMap> {
    }
}
