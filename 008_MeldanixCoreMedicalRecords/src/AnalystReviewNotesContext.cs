using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Core.MedicalRecords;

namespace Meldanix.Core.MedicalRecords
{
    internal class AnalystReviewNotesContext : FullAccessContext
    {
        public AnalystReviewNotesContext(Session session)
            : base(session)
        { }
    }
}
