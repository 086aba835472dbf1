/*
 * Maps long ids to string key components for one object of a given class, read within a session.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView.Data
{
    public interface ICompositeKeyDataAccess
    {
        IDictionary<long, string> GetKeyComponentsForExternalObject(ISession session, IClass wvClass, long objectId);
    }
}
