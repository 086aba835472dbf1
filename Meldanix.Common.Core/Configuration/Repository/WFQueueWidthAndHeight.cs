namespace Meldanix.Common.Core.Configuration.Repository
{
    /// <summary>
    /// The size of a queue's shape in the life cycle designer.
    /// </summary>
    public class WFQueueWidthAndHeight
    {
        public long Width { get; set; }

        public long Height { get; set; }
    }
}
