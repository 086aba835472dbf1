namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Links an item's ID before a change to its ID after it (a comment re-inserted under a new
    /// number).
    /// </summary>
    public class EPlanIdLink
    {
        public long OldID { get; set; }

        public long NewID { get; set; }
    }
}
