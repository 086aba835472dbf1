using System;
using System.Runtime.Serialization;

namespace Meldanix.Common.Core.Configuration.Repository
{
    /// <summary>
    /// The stored data of a WorkView resource, carried in a repository item's data. The resource's
    /// content is written only when IsResourceDataInitialized is set, so that a configuration file
    /// does not carry every resource's content; the client fetches it on first use.
    /// </summary>
    [DataContract]
    public class WVResourceData : ICoreObjectIndexed
    {
        [DataMember]
        public long ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ResourceContentType { get; set; }

        [DataMember]
        public string ResourceFileName { get; set; }

        [DataMember]
        public long Flags { get; set; }

        [DataMember]
        public DateTime LastModified { get; set; }

        [DataMember]
        public bool IsResourceDataInitialized { get; set; }

        public string ResourceData { get; set; }

        [DataMember(Name = "ResourceData", EmitDefaultValue = false)]
        private string SerializedResourceData
        {
            get { return IsResourceDataInitialized ? ResourceData : null; }
            set { ResourceData = value; }
        }
    }
}
