/*
 * Turns one configured attribute and rule into a registry part: either a slot holding a list of
 * values, or an XML attribute holding one value. Each part is named after the attribute. All
 * values come from the resolver field below.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
    internal class AttributeBuilder
    {
        /// <summary>
        /// One resolver per builder; AttributeNode shares a single static builder, so all nodes use
        /// this resolver.
        /// </summary>
        private readonly AttributeValueResolver _resolver = new AttributeValueResolver();
        /// <summary>
        /// The resolver receives the same properties, attribute and rule as for single values; only
        /// the slot's value list comes from it.
        /// </summary>
        public EbRIMSlotModel BuildSlot(IResolverProperties properties, IAttribute attribute, IRule rule)
        {
            var slot = new EbRIMSlotModel();
            var values = _resolver.GetSlotValues(properties, attribute, rule);
            // A null result leaves the slot's default value list in place instead of setting it to
            // null.
            if (values != null)
            {
                slot.ValueList = values;
            }
            slot.Name = attribute.AttributeName;
            return slot;
        }

        /// <summary>
        /// The value goes through GetSingleValue, so an XML attribute's text is resolved the same
        /// way as the names and descriptions AttributeNode sets.
        /// </summary>
        public XmlAttributeModel BuildXmlAttribute(IResolverProperties properties, IAttribute attribute, IRule rule)
        {
            return new XmlAttributeModel()
            {
                Value = GetSingleValue(properties, attribute, rule),
                Name = attribute.AttributeName
            };
        }
        public string GetSingleValue(IResolverProperties properties, IAttribute attribute, IRule rule)
        {
            // AttributeNode calls this directly for names and descriptions, in addition to its use
            // for XML attribute values.
            return _resolver.GetSingleValue(properties, attribute, rule);
        }
    }
}
