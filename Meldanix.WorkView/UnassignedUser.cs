namespace Meldanix.WorkView
{
    /// <summary>
    /// A colleague a filter can be shared with, and whether a share from the current user is pending.
    /// </summary>
    public class UnassignedUser
    {
        public long ID { get; set; }

        public string Name { get; set; }

        public bool IsFilterShared { get; set; }
    }
}
