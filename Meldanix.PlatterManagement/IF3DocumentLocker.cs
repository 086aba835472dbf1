/*
 * Locks a document by item number and returns an IDisposable handle.
 */
using System;

namespace Meldanix.PlatterManagement
{
    public interface IF3DocumentLocker
    {
        IDisposable LockDocument(long itemnum);
    }
}
