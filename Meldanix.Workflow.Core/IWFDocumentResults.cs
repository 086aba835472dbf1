/*
 * Disposable forward-only cursor over the documents of one queue, advanced with MoveNext.
 */
using System;

namespace Meldanix.Workflow.Core
{
    internal interface IWFDocumentResults : IDisposable
    {
        Meldanix.Core.Document Current { get; }
        IQueue Queue { get; }
        bool MoveNext();
    }
}
