/*
 * Returns the uflog rows for one document ID as a read-only list.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.UnityForms.Data
{
    public interface IFormFieldLogDataAccess
    {
        IReadOnlyList<uflog> GetLogEntries(long documentid);
    }
}
