/*
 * Declares two GetDefs overloads returning extsystemdef records, one of which takes a facility ID.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IExtSystemDefContext
    {
        IEnumerable<extsystemdef> GetDefs();
        IEnumerable<extsystemdef> GetDefs(long facilityID);
    }
}
