using System;
using System.Collections.Generic;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Types;

namespace Meldanix.Core.Briefcase.Sync.QueryExecutor
{
    /// <summary>
    /// Defines who to execute a normal <see cref="SyncQuery"/>.
    /// </summary>
    public interface IQueryExecutor
    {
        /// <summary>
        /// Gets the <see cref="DisconnectedObject"/>s associated with a list of <see cref="SyncQuery"/>s.
        /// </summary>
        /// <param name="syncQueries">The quries.</param>
        /// <returns>A looped data structure of <see cref="DisconnectedObject"/>s</returns>
        IEnumerable<DisconnectedObject> GetDisconnectedObjects(ElementList syncQueries);

        /// <summary>
        /// Get a streamed file via the file ID.
        /// </summary>
        /// <param name="id">The file ID.</param>
        /// <returns>The file.</returns>
        StreamedFile GetStreamedFile(Guid id);
    }
}
