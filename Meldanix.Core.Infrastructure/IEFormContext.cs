/*
 * Declares one parameterless read returning dtelectronicform revision records.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IEFormContext
    {
        IEnumerable<dtelectronicform> GetAllElectronicFormRevisions();
    }
}
