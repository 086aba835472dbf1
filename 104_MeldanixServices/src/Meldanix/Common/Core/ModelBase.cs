namespace Meldanix.Common.Core
{
    public class ModelBase
    {
        public System.DateTime BackingElement { get; set; }
    }
}
