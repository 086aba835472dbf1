/*
 * A slot value fixed at construction: the private setter means it cannot change afterwards.
 */
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;

namespace Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels
{
    /// <summary>One value of an ebRIM slot.</summary>
    public class SlotValueModel : ISlotValue
    {
        public SlotValueModel(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }
}
