/*
 * Checks a filter's configuration against its view attributes, sort addresses and dotted
 * addresses, and reports a failed rule by throwing an Exception or returning a flag. Each
 * validator wraps one filter and the data object helper used to look up classes and attributes,
 * while the session goes to the base class. Every instance method reads the filter and helper
 * fields set in the constructor. The display-class check widens its search in three stages, and
 * each stage runs only when the earlier ones found no match. ShouldConstrainToRelatedObject is
 * static and uses only its arguments.
 */
namespace Meldanix.WorkView.Core.FilterQuery
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Meldanix.Common;
    using Meldanix.Logging;
    using Meldanix.WorkView.FilterQuery;

    public class ClassFilterQueryValidator : FilterQueryValidator, IClassFilterQueryValidator
    {
        /// <summary>
        /// The filter being checked; every instance method reads it, and only
        /// ValidateIfAtleastOneViewAttributePresentInAFilter tests it for null first.
        /// </summary>
        private IFilter _filter;
        /// <summary>
        /// Gives provider access for loading classes and attributes by ID and for turning numeric
        /// addresses into named ones.
        /// </summary>
        private IDataObjectHelper _dataObjectHelper;

        public ClassFilterQueryValidator(IDataObjectHelper dataObjectHelper, ISession session, IFilter filter)
            : base(session)
        {
            _dataObjectHelper = dataObjectHelper;
            _filter = filter;
        }

        /// <summary>
        /// Throws when the filter has a display class but no view attribute belongs to it. A match
        /// is searched in three stages: the attribute's own class, then the class's ancestors and
        /// extension classes, then the first attribute of each view attribute's dotted address.
        /// </summary>
        public void ValidateIfAtleastOneViewAttributeIsInOpenAsClassForFilter(ICoreObjectList<IFilterViewAttribute> viewAttributeList)
        {
            bool atleastOneViewAttributeIsInOpenAsClass = false;
            // An OpenAsClass of 0 or less means no display class is set, so the whole check is
            // skipped and nothing is thrown.
            if (_filter.OpenAsClass > 0)
            {
                foreach (IFilterViewAttribute filterViewAttribute in viewAttributeList)
                {
                    IAttribute attribute = filterViewAttribute.GetAttribute();
                    if (attribute.ClassID == _filter.OpenAsClass)
                    {
                        atleastOneViewAttributeIsInOpenAsClass = true;
                        break;
                    }
                }

                if (!atleastOneViewAttributeIsInOpenAsClass)
                {
                    // Collects the IDs of related classes by walking up the BaseClass chain. For
                    // example, if class 7 extends 4, 4 extends 2 and 2 extends 0, the list becomes
                    // [4, 2].
                    List<long> classExtendsList = new List<long>();
                    IClass tempClass = _dataObjectHelper.ProviderAccess.ClassProvider.FromID(_session, _filter.OpenAsClass);
                    while (tempClass.ExtendsClassID != 0)
                    {
                        // A class that names itself as its own parent ends the walk; without this
                        // the loop would never finish.
                        if (tempClass.ExtendsClassID == tempClass.ID)
                        {
                            break;
                        }

                        tempClass = tempClass.BaseClass;
                        classExtendsList.Add(tempClass.ID);
                    }

                    // The class is loaded again because tempClass has moved up the chain;
                    // extension classes are taken from the display class itself.
                    foreach (IClass extensionClass in _dataObjectHelper.ProviderAccess.ClassProvider.FromID(_session, _filter.OpenAsClass).GetExtensionClasses(_session))
                    {
                        classExtendsList.Add(extensionClass.ID);
                    }

                    // The list can be empty when the class has no parent and no extensions, and
                    // then this stage is skipped.
                    if (classExtendsList.Count > 0)
                    {
                        foreach (IFilterViewAttribute filterViewAttribute in viewAttributeList)
                        {
                            IAttribute attribute = filterViewAttribute.GetAttribute();
                            if (classExtendsList.Contains(attribute.ClassID))
                            {
                                atleastOneViewAttributeIsInOpenAsClass = true;
                                break;
                            }
                        }
                    }

                    if (!atleastOneViewAttributeIsInOpenAsClass)
                    {
                        foreach (IFilterViewAttribute filterViewAttribute in viewAttributeList)
                        {
                            // The text before the first '.' is read as the ID of the address's
                            // first attribute; for example, "12.34" yields attribute 12. Addresses
                            // with no dot, or with a dot at the start, are skipped.
                            int separatorIndex = filterViewAttribute.DataAddress.IndexOf('.');
                            if (separatorIndex > 0)
                            {
                                // Convert.ToInt64 throws a FormatException if that first segment
                                // is not numeric.
                                IAttribute attribute = _dataObjectHelper.ProviderAccess.AttributeProvider.FromID(_session.DataSourceName, Convert.ToInt64(filterViewAttribute.DataAddress.Substring(0, separatorIndex)));
                                if (attribute != null)
                                {
                                    if (attribute.ClassID == _filter.OpenAsClass)
                                    {
                                        atleastOneViewAttributeIsInOpenAsClass = true;
                                        break;
                                    }
                                    else if (classExtendsList.Contains(attribute.ClassID))
                                    {
                                        atleastOneViewAttributeIsInOpenAsClass = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Reached when all stages that ran found no match.
                if (!atleastOneViewAttributeIsInOpenAsClass)
                {
                    throw new Exception(string.Format("The filter {0} is misconfigured. It is configured to have a display as class but does not contain any view attributes that are associated to that display class.", _filter.Name));
                }
            }
        }

        /// <summary>
        /// Applies only to database-backed filters. A null filter or another kind of filter passes
        /// without a check.
        /// </summary>
        public void ValidateIfAtleastOneViewAttributePresentInAFilter(ICoreObjectList<IFilterViewAttribute> viewAttributeList)
        {
            if (_filter != null && _filter.IsDataBaseBackedFilter)
            {
                if (!EnumerableUtils.HasItems(viewAttributeList))
                {
                    throw new Exception("The filter '" + _filter.Name + "' is misconfigured. It does not contain any view attributes.");
                }
            }
        }

        /// <summary>
        /// Returns true if the given sort address is invalid for this filter. This is for DISTINCT filters, where the sort
        /// must be also present as a view attribute.
        /// </summary>
        /// <param name="dataAddress"></param>
        /// <param name="viewAttributes"></param>
        /// <returns></returns>
        public bool ValidateDistinctSort(string dataAddress, ICoreObjectList<IFilterViewAttribute> viewAttributes)
        {
            // Filters without DISTINCT accept any sort, so false (valid) is returned at once.
            if (!_filter.UseDistinct)
            {
                return false;
            }

            foreach (IFilterViewAttribute va in viewAttributes)
            {
                // Addresses are compared as exact strings against each view attribute's
                // DataAddress.
                if (va.DataAddress == dataAddress)
                {
                    return false;
                }
            }

            // Logs at error level with the address turned into its named form so the message is
            // readable, then reports the sort as invalid.
            ErrorViewerWriter.Write(
                -1,
                string.Format(
                    "Filter Query: Sort specification not present as a display column in a DISTINCT Filter - ignored. ({0}: {1})",
                    _filter.Name,
                    WorkViewUtility.NumericDottedAddressToNamedDottedAddress(
                        _dataObjectHelper.ProviderAccess,
                        _filter.DataSourceName,
                        _filter.Class,
                        dataAddress)),
                Microsoft.Extensions.Logging.LogLevel.Error);

            return true;
        }

        /// <summary>
        /// Throws when the last attribute of a dotted address belongs to a class that is ODBC
        /// external, RIO, Laserfiche or file share. An address without a dot is not checked.
        /// </summary>
        public void IsNotRelatedODBCExternalAttribute(string dottedAddress)
        {
            // LastIndexOf picks the final attribute in the path; for example, "12.34.56" yields
            // attribute 56.
            int separatorIndex = dottedAddress.LastIndexOf('.');
            if (separatorIndex > 0)
            {
                long attributeId = Convert.ToInt64(dottedAddress.Substring(separatorIndex + 1));
                IAttribute attribute = _dataObjectHelper.ProviderAccess.AttributeProvider.GetAttributes(_filter.DataSourceName).Find(attributeId);
                // An ID that is not among the data source's attributes is accepted without an
                // error.
                if (attribute != null)
                {
                    if ((attribute.Class.IsAnyFlagSet(ClassFlags.ODBCExternal)) ||
                        (attribute.Class.IsAnyFlagSet(ClassFlags.IsRIOClass)) ||
                        (attribute.Class.IsAnyFlagSet(ClassFlags.IsLaserfiche)) ||
                        (attribute.Class.IsAnyFlagSet(ClassFlags.IsFileShareClass)))
                    {
                        throw new Exception("The specified dataAddress is for a related external Attribute and cannot be used to constrain or sort this Filter");
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if the given dotted address list includes at least one non ODBC attribute for an ODBC filter.
        /// (Columns 1 and 93 are always available in ODBC filters.)
        /// This always returns false if the filter is not an ODBC filter.
        /// </summary>
        /// <param name="dottedAddressList"></param>
        /// <returns></returns>
        public bool IsODBCExternalFilterIsConfiguredWithStockAttributes(IEnumerable<string> dottedAddressList)
        {
            if (_filter.IsOdbcExternalFilter)
            {
                IAttribute attribute;
                foreach (var da in dottedAddressList)
                {
                    attribute = WorkViewUtility.GetLastAttributeFromDottedAddress(_dataObjectHelper.ProviderAccess, _session.DataSourceName, da);
                    // The first attribute with an ID of 100 or less, other than 1 or 93, returns
                    // true. For example, IDs [1, 93, 5] return true at 5, and IDs [1, 150] return
                    // false.
                    if (attribute.ID <= 100 && attribute.ID != 93 && attribute.ID != 1)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether a filter query should be constrained to a related object.
        /// </summary>
        /// <param name="baseClassId">The ClassId of the related object.</param>
        /// <param name="baseObjectId">The ObjectId of the related object.</param>
        /// <param name="baseObjectMode">The mode of base object constraint. If null, no mode check is performed.</param>
        /// <returns>True if the filter query should be constrained to the related object; otherwise false.</returns>
        public static bool ShouldConstrainToRelatedObject(long baseClassId, long baseObjectId, FilterExecution_BaseObjectMode? baseObjectMode = null)
        {
            // With a mode, the Filter flag must be set as well as the ID checks. For example, (5,
            // 10, mode without Filter) gives false, (5, 10, null) gives true, and (0, 10, null)
            // gives false because the class ID must be positive. Any non-zero object ID passes,
            // including a negative one.
            if (baseObjectMode != null)
            {
                if (FlagUtility.IsFlagSet(baseObjectMode.GetValueOrDefault(), FilterExecution_BaseObjectMode.Filter) &&
                baseClassId > 0 && baseObjectId != 0)
                {
                    // Only match results related to the base object by ClassId:ObjectId.
                    // Do not dig into other classes/objects to build the association.
                    return true;
                }
            }
            else if (baseClassId > 0 && baseObjectId != 0)
            {
                // Only match results related to the base object by ClassId:ObjectId.
                // Do not dig into other classes/objects to build the association.
                return true;
            }

            return false;
        }
    }
}
