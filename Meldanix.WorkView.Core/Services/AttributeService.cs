/*
 * Supplies precision limits for attribute types and builds unsaved attributes for custom filter
 * view columns. It also forwards related-class updates to the attribute data access layer and
 * forwards value creation to AttributeValue.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using FenteLor;
using Meldanix.WorkView.Core.Services;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core.Services
{
    internal class AttributeService : IAttributeService
    {
        private readonly IAttributeDataAccess _attributeDataAccess;
        private readonly IDataObjectHelper _dataObjectHelper;

        public AttributeService(IAttributeDataAccess attributeDataAccess, IDataObjectHelper dataObjectHelper)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(attributeDataAccess, nameof(attributeDataAccess), null, Array.Empty<object>());
            Meldanix.Common.Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper), null, Array.Empty<object>());
            _attributeDataAccess = attributeDataAccess;
            _dataObjectHelper = dataObjectHelper;
        }

        /// <summary>
        /// Float allows up to 6 and Currency up to 9, while every other type gets 0. Taken with
        /// GetMinPrecisionForType, the valid range is 1 to 6 for Float, 1 to 9 for Currency and 0
        /// to 0 for all other types.
        /// </summary>
        public long GetMaxPrecisionForType(AttributeType attrType)
        {
            long precision = 0L;
            switch (attrType)
            {
                case AttributeType.Float:
                    precision = 6L;
                    break;
                case AttributeType.Currency:
                    precision = 9L;
                    break;
                default:
                    break;
            }
            return precision;
        }

        public long GetMinPrecisionForType(AttributeType attrType)
        {
            long precision = 0L;
            if (attrType == AttributeType.Float || attrType == AttributeType.Currency)
            {
                precision = 1L;
            }
            return precision;
        }

        /// <summary>
        /// Returns whatever the data access layer returns for the update, with no argument checks
        /// made here.
        /// </summary>
        public long UpdateRelatedClassIDs(string dataSourceName, long setRelatedClass, IEnumerable<long> attributeIDs)
        {
            return _attributeDataAccess.UpdateRelatedClassIDs(dataSourceName, setRelatedClass, attributeIDs);
        }

        public IAttribute CreateFromCustomFilterViewAttribute(string dataSourceName, IFilterViewAttribute filterViewAttribute)
        {
            // The attribute is built on a fresh, unsaved data object. Only Currency gets a data
            // length of 2; every other type keeps the data object's default, and the attribute
            // type is copied from the view column.
            rmattribute dataObject = new rmattribute();
            if (filterViewAttribute.AttributeType == AttributeType.Currency)
            {
                dataObject.datalength = 2L;
            }
            IAttribute attribute = new Attribute(dataSourceName, dataObject, _dataObjectHelper)
            {
                Type = filterViewAttribute.AttributeType
            };
            return attribute;
        }

        public IAttributeValue CreateAttributeValue(Meldanix.ISession session, IAttribute attribute, object value, CultureInfo culture = null)
        {
            // A null culture is passed through unchanged, so any culture default is decided by
            // AttributeValue.CreateAttributeValue.
            return AttributeValue.CreateAttributeValue(session, attribute, value, culture);
        }
    }
}
