using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Meldanix.PlatterManagement.NTService.Client
{
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "DownloadStatus", Namespace = "http://schemas.datacontract.org/2004/07/Meldanix.PlatterManagement.NTService")]
    public enum DownloadStatus
    {
        [EnumMember]
        InProgress,
        [EnumMember]
        AlreadyInProgress,
        [EnumMember]
        Error,
        [EnumMember]
        Completed
    }
}
