/*
 * Keeps slot values in a private list that changes only through AddValue, ClearValues or assigning
 * ValueList. Reading ValueList returns a new copy, so values added later do not appear in it.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;

namespace Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels
{
    /// <summary>An ebRIM slot: a name and the values added to it, in order.</summary>
    public class EbRIMSlotModel : ISlot
    {
        private readonly List<ISlotValue> _values = new List<ISlotValue>();

        public string Name { get; set; }

        public IEnumerable<ISlotValue> ValueList
        {
            get { return _values.ToList(); }
            set
            {
                _values.Clear();
                // Clear runs before AddRange, so an assignment replaces the values rather than
                // appending to them; a null value throws after the old values are already gone.
                _values.AddRange(value);
            }
        }

        public void AddValue(string value)
        {
            _values.Add(new SlotValueModel(value));
        }

        public void ClearValues()
        {
            _values.Clear();
        }
    }
}
