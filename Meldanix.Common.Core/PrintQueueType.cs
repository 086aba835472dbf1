namespace Meldanix.Common.Core
{
    /// <summary>
    /// The kind of a print queue, stored as the print queue row's ptype: 0 a local queue that
    /// prints at the client, 1 a shared server (network) queue.
    /// </summary>
    public enum PrintQueueType : long
    {
        Local = 0L,
        /// <summary>A client printer queue: printed at the client, as a local queue is.</summary>
        Printer = Local,
        Server = 1L,
        ServerPrintQueue = Server,
        VirtualPrinter = 2L,
    }
}
