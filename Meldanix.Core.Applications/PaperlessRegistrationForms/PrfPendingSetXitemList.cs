/*
 * Typed list of pending set Xitems, returned by GetPrfPendingSetXitemsForPrfPendingSetID and
 * GetIncompleteDocumentsForPrfPendingSetID; it adds no members.
 */
using Meldanix.Core.Applications.PaperlessRegistrationForms;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.PaperlessRegistrationForms {
    public sealed class PrfPendingSetXitemList : DataObjectList<PrfPendingSetXitem> {
        public PrfPendingSetXitemList() : base() { }
    }
}
