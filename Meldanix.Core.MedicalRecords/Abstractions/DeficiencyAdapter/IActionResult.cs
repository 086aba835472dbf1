/*
 * Result of an adapter operation: an error flag plus the errors it reports.
 */
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.Abstractions.DeficiencyAdapter {
    public interface IActionResult {
        bool HasErrors { get; }
        IEnumerable<IError> GetErrors();
    }

}
