namespace Meldanix.Common.Core.Signatures
{
    public class SignatureDefinition
    {
        /// <summary>The signature definition number (sigdefnum); below 0 until it is stored.</summary>
        public long ID { get; set; }

        public string Name { get; set; }
    }
}
