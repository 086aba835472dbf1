/*
 * Typed list of pending sets, returned by GetPrfPendingSetsByPatientMPI; it adds nothing to
 * DataObjectList.
 */
using Meldanix.Core.Applications.PaperlessRegistrationForms;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.PaperlessRegistrationForms {
    public sealed class PrfPendingSetList : DataObjectList<PrfPendingSet> {
        public PrfPendingSetList() : base() { }
    }
}
