namespace Meldanix.Common.Core.Configuration.Repository
{
    /// <summary>
    /// The stored data of a WorkView screen action: the action placed on a screen of a class.
    /// </summary>
    public class WVScreenActionData : ICoreObjectIndexed
    {
        public long ID { get; set; }

        public long ActionID { get; set; }

        public long ClassID { get; set; }

        public string Name { get; set; }
    }
}
