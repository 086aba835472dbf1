namespace Meldanix.Common.Core.ChangeControl.TSC {
    /// <summary>An item a test system creation profile names (a custom query or document type), by its id.</summary>
    public class TSCProfileItem {
        public long Id { get; set; }
    }
}
