using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;

namespace Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels
{
    /// <summary>One error or warning of an ebRIM registry response.</summary>
    public class RegistryErrorModel : IRegistryError
    {
        public string Severity { get; set; }

        public string ErrorCode { get; set; }

        public string CodeContext { get; set; }
    }
}
