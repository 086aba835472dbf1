/*
 * Builds IWorkViewWorkItem instances for a session from a class and object ID pair, a data reader
 * or disposable results; the widest overload adds display items, an assignments switch and a map
 * of encrypted attributes.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Workflow;
using System.Collections.Generic;
using System.Data;

namespace Meldanix.WorkView
{
    public partial interface IWorkViewWorkItemFactory
    {
        IWorkViewWorkItem CreateWorkViewWorkItem(ISession session, long classID, long objectID);
        IWorkViewWorkItem CreateWorkViewWorkItem(ISession session, IDataReader reader);
        IWorkViewWorkItem CreateWorkViewWorkItem(ISession session, IDisposableResults result);
        IWorkViewWorkItem CreateWorkViewWorkItem(ISession session, IDataReader reader, IEnumerable<IWorkItemDisplayItem> displayitems, bool retrieveassignments, Dictionary<string, IAttribute> mapOfEncryptedAttributes);
    }
}
