namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>The supporting documents of one agenda item or section, as the public access site shows them.</summary>
    public class PublicAgendaItemAttachmentList : System.Collections.Generic.List<Meldanix.Core.Applications.AgendaMinutes.Data.SupportingDocument> {
    }
}
