/*
 * A settable external identifier whose attribute and slot sequences start empty rather than null.
 * An assigned sequence is stored as given, so the caller's later changes to it show here.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;

namespace Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels
{
    /// <summary>An ebRIM external identifier, as the rules build it.</summary>
    public class EbRIMExternalIdentifierModel : IExternalIdentifier
    {
        public EbRIMExternalIdentifierModel()
        {
            XmlAttributes = Enumerable.Empty<IXmlAttribute>();
            Slots = Enumerable.Empty<ISlot>();
        }

        public string Name { get; set; }

        public IEnumerable<IXmlAttribute> XmlAttributes { get; set; }

        public IEnumerable<ISlot> Slots { get; set; }
    }
}
