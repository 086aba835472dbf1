/*
 * A disposable cursor over document IDs: MoveNext advances and DocumentID reads the current one.
 */
using System;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Data
{
    public interface IAdHocDocumentResults : IDisposable, ICoreSessionState, ISessionState
    {
        long DocumentID
        {
            get;
        }

        bool MoveNext();
    }
}
