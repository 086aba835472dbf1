using System.Collections.Generic;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces
{
    /// <summary>
    /// Rules that supply the direct "to" and "from" addresses of a submission set.
    /// </summary>
    public interface IDirectAddressRules
    {
        IRule DirectToRule { get; }
        IRule DirectFromRule { get; }
        /// <summary>
        /// Returns the rules together so they can be processed alongside other rule lists.
        /// </summary>
        IEnumerable<IRule> GetRules();
    }
}
