namespace Meldanix.Common.Core.Model.CustomerInformation
{
    public class DistProcessModel
    {
        public Meldanix.Public.IElement BackingElement { get; set; }
        public long Flags { get; set; }
        public long ID { get; set; }
        public bool IsDefault { get; set; }
        public string Name { get; set; }
        public DistProcessModel()
        {
        }
        public DistProcessModel(Meldanix.Types.Element arg0)
        {
        }
    }
}
