/*
 * Mutable outcome of one contact sync: action, class, object ID, success and purged flags and any
 * exception. Conflicts has no setter, so the list itself cannot be replaced; AddConflict takes a
 * single conflict.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView
{
    public interface IOutlookSynchronizationResult
    {
        Meldanix.WorkView.OutlookSynchronizationAction Action { get; set; }
        Meldanix.WorkView.IClass Class { get; set; }
        List<ISynchronizationConflict> Conflicts { get; }
        System.Exception Exception { get; set; }
        long ObjectID { get; set; }
        bool Purged { get; set; }
        bool Success { get; set; }

        void AddConflict(ISynchronizationConflict conflict);
    }
}
