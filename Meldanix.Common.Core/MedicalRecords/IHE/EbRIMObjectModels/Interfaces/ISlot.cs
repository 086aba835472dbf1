using System.Collections.Generic;

namespace Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces
{
    /// <summary>An ebRIM slot: a named list of values.</summary>
    public interface ISlot
    {
        string Name { get; }

        IEnumerable<ISlotValue> ValueList { get; }

        void AddValue(string value);

        void ClearValues();
    }
}
