using System.Runtime.Serialization;

namespace PRExternalService
{
    /// <summary>
    /// The project part of the external service's ProjectResult. No member is read here; the
    /// members the service sends are kept in ExtensionData.
    /// </summary>
    [DataContract(Name = "ProjectInformation", Namespace = "http://schemas.datacontract.org/2004/07/PRExternalService")]
    public class ProjectInformation : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
