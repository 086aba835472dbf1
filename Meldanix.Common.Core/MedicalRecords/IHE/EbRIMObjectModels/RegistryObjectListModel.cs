/*
 * A settable list of submission objects. RegistryObjects starts empty rather than null, and both
 * address headers stay null until set.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;

namespace Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels
{
    /// <summary>The registry objects of one IHE submission, with its Direct address headers.</summary>
    public class RegistryObjectListModel : IRegistryObjectList
    {
        public RegistryObjectListModel()
        {
            RegistryObjects = Enumerable.Empty<IRegistryObject>();
        }

        public IEnumerable<IRegistryObject> RegistryObjects { get; set; }

        public string DirectAddressHeaderFrom { get; set; }

        public string DirectAddressHeaderTo { get; set; }
    }
}
