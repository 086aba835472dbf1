namespace Meldanix.Common.Core.Scheduler.ProgressInfo {
    /// <summary>Progress through a list: the item being handled, its position and the list's length.</summary>
    public class NameAndCountProgressInfo : ExecuteTaskProgressInfo {
        public NameAndCountProgressInfo(string name, int count, int total)
            : base(string.Format("{0} ({1}/{2})", name, count, total)) {
            Name = name;
            Count = count;
            Total = total;
        }

        public string Name { get; }

        /// <summary>The 1-based position of the item being handled.</summary>
        public int Count { get; }

        public int Total { get; }
    }
}
