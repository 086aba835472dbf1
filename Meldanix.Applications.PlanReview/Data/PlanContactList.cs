using System;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Serialization;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Summary description for PlanContactList
    /// </summary>
    [ElementClass(default(Meldanix.Types.Emit.ElementSerialization))]
    public class PlanContactList : DataObjectList<PlanContact>
    {
        /// <summary>
        /// Gets the value (EMail, Cell, Work Phone, etc) from the list of PlanContact objects based on the contactType
        /// </summary>
        /// <param name="contactType">The contact type to Get</param>
        /// <returns>The value of the contactType e.g. Email address, work phone, etc.</returns>
        public string GetContactValueByType(PlanContact.ContactType contactType)
        {
            // Returns the first match in list order; later contacts of the same type are ignored.
            foreach (PlanContact tpc in this)
            {
                if (tpc.Type == (int)contactType) // typecast because contact type passed in is an enum
                {
                    return tpc.Value;
                }
            }
            // An empty string means no contact of that type, and is also the result for an empty
            // list.
            return string.Empty;
        }
    }
}
