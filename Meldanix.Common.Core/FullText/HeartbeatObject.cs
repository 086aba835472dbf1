namespace Meldanix.Common.Core.FullText {
    /// <summary>
    /// The pulse an OCR worker sends to the indexer's heartbeat pipe while it works: the ID of
    /// the worker's process.
    /// </summary>
    public class HeartbeatObject {
        public int ProcessID { get; set; }
    }
}
