/*
 * Gathers attribute helpers: precision bounds for each AttributeType, bulk change of the related
 * class for a set of attributes, and creation of attributes and attribute values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using FenteLor;
using Meldanix.WorkView.Core.Services;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// The members of AttributeService that its callers use.
    /// </summary>
    public interface IAttributeService
    {
        /// <summary>
        /// Together with the minimum below, this gives the precision range allowed for one
        /// attribute type.
        /// </summary>
        long GetMaxPrecisionForType(AttributeType attrType);
        long GetMinPrecisionForType(AttributeType attrType);
        long UpdateRelatedClassIDs(string dataSourceName, long setRelatedClass, IEnumerable<long> attributeIDs);
        IAttribute CreateFromCustomFilterViewAttribute(string dataSourceName, IFilterViewAttribute filterViewAttribute);
        /// <summary>
        /// When culture is omitted, null is passed.
        /// </summary>
        IAttributeValue CreateAttributeValue(Meldanix.ISession session, IAttribute attribute, object value, CultureInfo culture = null);
    }
}
