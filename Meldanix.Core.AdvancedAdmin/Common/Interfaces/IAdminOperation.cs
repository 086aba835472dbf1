/*
 * Keeps two statuses side by side on an admin record, the one it was expected to reach and the one
 * it reached; both are settable.
 */
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;

namespace Meldanix.Core.AdvancedAdmin.Common.Interfaces
{
    public interface IAdminOperation
    {
        OperationStatus ExpectedOperationStatus { get; set; }

        OperationStatus ActualOperationStatus { get; set; }
    }
}
