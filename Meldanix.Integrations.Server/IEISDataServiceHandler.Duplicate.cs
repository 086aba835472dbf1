using System;

using Meldanix.Core;

using EventArgs = System.EventArgs;

namespace Meldanix.Integrations.Server {
    /// <summary>
    /// This interface allows a dataservice to load correctly.
    /// </summary>
    interface IEISDataServiceHandler {
        /// <summary>
        /// Runs a data service against the named data source with the supplied event arguments.
        /// </summary>
        void ExecuteDataService(String datasourceName, EventArgs args);
    }
}
