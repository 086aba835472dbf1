/*
 * Declares one read returning uflog entries for a document ID.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IFormFieldLogContext
    {
        IEnumerable<uflog> GetLogEntries(long documentid);
    }
}
