using System.Collections.Generic;

namespace Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces
{
    /// <summary>The registry objects of one IHE submission, with its Direct address headers.</summary>
    public interface IRegistryObjectList
    {
        IEnumerable<IRegistryObject> RegistryObjects { get; }

        string DirectAddressHeaderFrom { get; set; }

        string DirectAddressHeaderTo { get; set; }
    }
}
