/*
 * Serves partials and partial attributes for a named data source, reading stored records from the
 * per-data-source cache that ProviderBase exposes. Lookups by ID scan the cached lists. They
 * return null or an empty list for a non-positive ID before the data source name is checked.
 * GetPartialAttributesForPartial(string, IPartial) builds attributes from a partial's source
 * object (a filter, a class or a mobile component), which it reaches through the helper's provider
 * access; view-attribute addresses are checked against the filter's class. FromSource builds a
 * Partial for a source object only when no cached partial already points at it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq;
using DottedAddressProvider = Meldanix.WorkView.Providers.IDottedAddressProvider;
using DescriptionProvider = Meldanix.WorkView.Providers.IDescriptionProvider;
using UserSecurityService = Meldanix.WorkView.Internal.IUserSecurityService;
using Meldanix.Common;
using Meldanix.Common.Core;
using FenteLor;
using Meldanix.WorkView.Providers;
using Guard = Meldanix.Common.Guard;
using MobileComponentType = Meldanix.WorkView.ComponentType;

namespace Meldanix.WorkView.Core.Providers
{
    /// <summary>
    /// Implements both provider interfaces over the same cached data, so a single ClearCache call
    /// drops the partial and partial attribute collections together.
    /// </summary>
    internal class PartialProvider : ProviderBase, IPartialProvider, IPartialAttributeProvider
    {
        /// <summary>
        /// Used only by FromSource, to read a mobile component's description outside the cache.
        /// </summary>
        private Meldanix.WorkView.Providers.IDescriptionProvider _descriptionProvider;
        /// <summary>
        /// Gives access to the filter, class, mobile component, dotted address and partial
        /// attribute providers, and is handed to every Partial that FromSource creates.
        /// </summary>
        private IDataObjectHelper _dataObjectHelper;

        /// <summary>
        /// The two extra dependencies are checked here and the other two by the base constructor,
        /// so a null in any of the four throws before the instance exists.
        /// </summary>
        public PartialProvider(IDataSourceCacheProvider dataSourceCacheProvider, UserSecurityService userSecurityService, Meldanix.WorkView.Providers.IDescriptionProvider descriptionProvider, IDataObjectHelper dataObjectHelper) : base(dataSourceCacheProvider, userSecurityService)
        {
            Guard.VerifyArgumentNotNull(descriptionProvider, nameof(descriptionProvider));
            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
            _descriptionProvider = descriptionProvider;
            _dataObjectHelper = dataObjectHelper;
        }

        /// <summary>
        /// ProviderBase.ClearCache removes each key yielded here from the data source's cache; the
        /// keys are built from ICoreObjectList&lt;IPartial&gt; and
        /// ICoreObjectList&lt;IPartialAttribute&gt;.
        /// </summary>
        protected override IEnumerable<string> CacheKeysToClear()
        {
            yield return DataSourceCollectionCacheKey<IPartial>();
            yield return DataSourceCollectionCacheKey<IPartialAttribute>();
        }

        #region IPartialAttributeProvider Members

        public IPartialAttribute GetPartialAttributeByID(string dataSourceName, long partialAttributeID)
        {
            // A non-positive ID returns null before the name is validated, so
            // GetPartialAttributeByID("", 0) yields null instead of throwing.
            if (partialAttributeID <= 0)
            {
                return null;
            }

            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return GetPartialAttributes(dataSourceName).Find(partialAttributeID);
        }

        public ICoreObjectList<IPartialAttribute> GetPartialAttributesForPartial(string dataSourceName, long partialID)
        {
            // Same early-out order as GetPartialAttributeByID, but it returns an empty list, so
            // callers can enumerate without a null check.
            if (partialID <= 0)
            {
                return new CoreObjectList<IPartialAttribute>();
            }

            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            CoreObjectList<IPartialAttribute> results = new CoreObjectList<IPartialAttribute>();
            // Scans every cached attribute in the data source; matches keep their cached order.
            foreach (IPartialAttribute partialAttribute in GetPartialAttributes(dataSourceName))
            {
                if (partialAttribute.PartialID == partialID)
                {
                    results.Add(partialAttribute);
                }
            }
            return results;
        }

        public ICoreObjectList<IPartialAttribute> GetPartialAttributes(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return GetDataSourceCache(dataSourceName).GetPartialAttributes();
        }

        #endregion

        /// <summary>
        /// Unlike the ID overload, this one builds attributes from the partial's source object, and
        /// it validates the name and partial before anything else.
        /// </summary>
        public ICoreObjectList<IPartialAttribute> GetPartialAttributesForPartial(string dataSourceName, IPartial partial)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(partial, nameof(partial));

            CoreObjectList<IPartialAttribute> results = new CoreObjectList<IPartialAttribute>();

            // A source type with no case here, other than View, skips the switch and leaves the
            // list empty.
            switch (partial.SourceType)
            {
                case ObjectType.Filter:
                    {
                        IFilter filter = _dataObjectHelper.ProviderAccess.FilterProvider.FromID(dataSourceName, partial.SourceID);
                        if (filter != null)
                        {
                            // Sorting by DataAddress uses default string ordering, so "B.x" comes
                            // after "A.y" whatever order the filter stores them in.
                            IList<IFilterViewAttribute> viewAttributes = filter.ViewAttributes.OrderBy(a => a.DataAddress).ToList();
                            foreach (IFilterViewAttribute viewAttribute in viewAttributes)
                            {
                                // Each view attribute is resolved against the filter's class; an
                                // address that can't be resolved, or is marked invalid, comes back
                                // null and is skipped.
                                IPartialAttribute partialAttribute = getPartialAttributeFromDottedAddress(_dataObjectHelper.ProviderAccess.DottedAddressProvider, partial.ID, dataSourceName, filter.Class, viewAttribute.DataAddress, viewAttribute.HeadingName);
                                if (partialAttribute != null)
                                {
                                    results.Add(partialAttribute);
                                }
                            }
                        }
                    }
                    break;
                case ObjectType.View:
                    // Asking for the attributes of a View-sourced partial always throws.
                    throw new NotImplementedException("Partial from View has not been implemented");
                case ObjectType.Class:
                    IClass cls = _dataObjectHelper.ProviderAccess.ClassProvider.FromID(dataSourceName, partial.SourceID);
                    if (cls != null)
                    {
                        // Attributes already stored for this partial take precedence; the class's
                        // attribute list is used only when none exist.
                        ICoreObjectList<IPartialAttribute> partialAttributes = _dataObjectHelper.ProviderAccess.PartialAttributeProvider.GetPartialAttributesForPartial(dataSourceName, partial.ID);
                        if (partialAttributes != null && partialAttributes.Count > 0)
                        {
                            results.AddRange(partialAttributes);
                        }
                        else
                        {
                            foreach (IAttribute attribute in cls.Attributes)
                            {
                                // Fallback attributes use the class attribute's ID as text for the
                                // data address, so attribute ID 42 gives data address "42". They
                                // carry ID 0 and flags 0.
                                PartialAttribute partialAttribute = getPartialAttributeFromAttribute(partial.ID, attribute.ID.ToString(), attribute.DisplayName);
                                results.Add(partialAttribute);
                            }
                        }
                    }
                    break;
                case ObjectType.MobileComponent:
                    IMobileComponent mobileComponent = _dataObjectHelper.ProviderAccess.MobileComponentProvider.FromID(dataSourceName, partial.SourceID);
                    if (mobileComponent != null)
                    {
                        // The child components of the source component decide which branch runs
                        // below: any FilterControl among them means that filter's view attributes
                        // are used, otherwise each child's own data address is.
                        ICoreObjectList<IMobileComponent> componentProps = _dataObjectHelper.ProviderAccess.MobileComponentProvider.FromMobileComponent(dataSourceName, mobileComponent.ID, false);
                        if (componentProps.Any(c => c.ComponentType == (long)MobileComponentType.FilterControl))
                        {
                            //Use the first FilterControl component in the list
                            IMobileComponent searchFilterComponent = componentProps.Where(c => c.ComponentType == (long)MobileComponentType.FilterControl).OrderBy(c => c.SeqNum).First();
                            // Among several FilterControls the lowest SeqNum wins; for example,
                            // SeqNum 3 and SeqNum 1 pick the component with 1.
                            if (searchFilterComponent != null)
                            {
                                ICoreObjectList<IMobileComponentProp> componendProps = _dataObjectHelper.ProviderAccess.MobileComponentPropProvider.GetMobileComponentPropsForComponent(dataSourceName, searchFilterComponent.ID);
                                if (componendProps != null)
                                {
                                    if (componendProps.Any(p => p.ComponentProperty == MobileComponentProperty.Filter_ID))
                                    {
                                        IMobileComponentProp filterIDProp = componendProps.Where(p => p.ComponentProperty == MobileComponentProperty.Filter_ID).First();
                                        long filterID = 0;
                                        // The Filter_ID property holds the filter ID as text; a
                                        // value that doesn't parse as a long leaves the result
                                        // empty rather than throwing.
                                        if (filterIDProp != null && long.TryParse(filterIDProp.Value, out filterID))
                                        {
                                            IFilter filter = _dataObjectHelper.ProviderAccess.FilterProvider.FromID(dataSourceName, filterID);
                                            if (filter != null)
                                            {
                                                // From here the view attributes are handled as in
                                                // the Filter case: sorted by address, checked
                                                // against the filter's class, and invalid ones
                                                // skipped.
                                                IList<IFilterViewAttribute> viewAttributes = filter.ViewAttributes.OrderBy(a => a.DataAddress).ToList();
                                                foreach (IFilterViewAttribute viewAttribute in viewAttributes)
                                                {
                                                    IPartialAttribute partialAttribute = getPartialAttributeFromDottedAddress(_dataObjectHelper.ProviderAccess.DottedAddressProvider, partial.ID, dataSourceName, filter.Class, viewAttribute.DataAddress, viewAttribute.HeadingName);
                                                    if (partialAttribute != null)
                                                    {
                                                        results.Add(partialAttribute);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            //Do LVC components
                            foreach (IMobileComponent listComponent in componentProps)
                            {
                                ICoreObjectList<IMobileComponentProp> listProps = _dataObjectHelper.ProviderAccess.MobileComponentPropProvider.GetMobileComponentPropsForComponent(dataSourceName, listComponent.ID);
                                // Data address and name come from the child's first DataAddress
                                // and Name properties; either is null when that property is
                                // absent.
                                string dataAddress = listProps.FirstOrDefault(x => x.ComponentProperty == MobileComponentProperty.DataAddress)?.Value;
                                string name = listProps.FirstOrDefault(x => x.ComponentProperty == MobileComponentProperty.Name)?.Value;

                                // Children without a data address are skipped; a missing name
                                // still produces an attribute, with a null display name.
                                if (!string.IsNullOrEmpty(dataAddress))
                                {
                                    PartialAttribute partialAttribute = getPartialAttributeFromAttribute(partial.ID, dataAddress, name);
                                    // Tags the attribute with the ID of the child component it
                                    // came from.
                                    partialAttribute.MobileComponentID = listComponent.ID;
                                    results.Add(partialAttribute);
                                }
                            }
                        }
                    }
                    break;
            }
            return results;
        }

        #region IPartialProvider Members

        /// <summary>
        /// Same pattern as GetPartialAttributeByID: a non-positive ID gives null before the name is
        /// checked, otherwise the cached partial list is searched.
        /// </summary>
        public IPartial GetPartialByID(string dataSourceName, long partialID)
        {
            if (partialID <= 0)
            {
                return null;
            }

            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return GetPartials(dataSourceName).Find(partialID);
        }

        public ICoreObjectList<IPartial> GetPartials(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            return GetDataSourceCache(dataSourceName).GetPartials();
        }

        /// <summary>
        /// Returns null when the key is not positive or when a cached partial already has the same
        /// SourceID and SourceType; otherwise it returns a new Partial.
        /// </summary>
        public IPartial FromSource(string dataSourceName, long objectKey, ObjectType objectType)
        {
            if (objectKey <= 0)
            {
                return null;
            }

            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // Rejects negative object-type values; it runs after the key check, so a zero key
            // returns null even with a negative type.
            Guard.VerifyArgumentGreaterThanEqualZero((long)objectType, nameof(objectType));

            Partial partial = null;
            rmpartial rmPartial = new rmpartial();
            // The duplicate check compares both fields, so a class and a filter that share ID 7
            // can each get a partial.
            if (!GetPartials(dataSourceName).Any(p => p.SourceID == objectKey && p.SourceType == objectType))
            {
                // Every case sets partialid to 0; an object type with no case here still reaches
                // the constructor below with an unfilled rmpartial record.
                switch (objectType)
                {
                    case ObjectType.Class:
                        IClass cls = _dataObjectHelper.ProviderAccess.ClassProvider.FromID(dataSourceName, objectKey);
                        // An unknown class still produces a Partial, just with an empty record.
                        if (cls != null)
                        {
                            rmPartial.rmdescription = cls.Description;
                            rmPartial.sourceid = cls.ID;
                            rmPartial.flags = (long)PartialFlags.None;
                            rmPartial.partialid = 0;
                            rmPartial.sourcetype = (long)ObjectType.Class;
                        }
                        break;

                    case ObjectType.MobileComponent:
                        var mobilecomponent = _dataObjectHelper.ProviderAccess.MobileComponentProvider.FromID(dataSourceName, objectKey);
                        string mobileComponentDescription = null;
                        if(mobilecomponent != null)
                        {
                            // Reads the description through FromIDNonCache using the component's
                            // RmDescriptionId; a missing component or description leaves it null.
                            var descriptionObject = _descriptionProvider.FromIDNonCache(dataSourceName, mobilecomponent.RmDescriptionId);
                            if (descriptionObject != null)
                            {
                                mobileComponentDescription = descriptionObject.RmDescription;
                            }
                        }

                        // Unlike the Class and Filter cases, these fields are set even when the
                        // component was not found, so the record still carries the MobileComponent
                        // source type.
                        rmPartial.rmdescription = mobileComponentDescription;
                        rmPartial.flags = (long)PartialFlags.None;
                        rmPartial.partialid = 0;
                        rmPartial.sourcetype = (long)ObjectType.MobileComponent;
                        // The component can be null here, so the source ID is only set when it
                        // was found.
                        if (mobilecomponent != null)
                        {
                            rmPartial.sourceid = mobilecomponent.ID;
                        }
                        break;

                    case ObjectType.Filter:
                        IFilter filter = _dataObjectHelper.ProviderAccess.FilterProvider.FromID(dataSourceName, objectKey);
                        if(filter != null)
                        {
                            // A missing filter leaves every field at its default, like an unknown
                            // class.
                            rmPartial.rmdescription = filter.Description;
                            rmPartial.flags = (long)PartialFlags.None;
                            rmPartial.partialid = 0;
                            rmPartial.sourcetype = (long)ObjectType.Filter;
                            rmPartial.sourceid = filter.ID;
                        }
                        break;
                }
                partial = new Partial(dataSourceName, rmPartial, _dataObjectHelper);
            }
            return partial;
        }

        #endregion

        /// <summary>
        /// Builds the dotted address for the string against the class, and creates an attribute
        /// only when that address exists and is valid; otherwise it returns null, which callers
        /// skip.
        /// </summary>
        [ExcludeFromCodeCoverage] // Unable to implement mock of typed dotted address when testing
        private static IPartialAttribute getPartialAttributeFromDottedAddress(IDottedAddressProvider dottedAddressProvider, long partialId, string dataSourceName, IClass cls, string dataAddressStr, string displayName = null)
        {
            IDottedAddress dataAddress = dottedAddressProvider.CreateDottedAddress(dataSourceName, cls, dataAddressStr);
            if (dataAddress != null && dataAddress.IsValid)
            {
                return getPartialAttributeFromAttribute(partialId, dataAddressStr, displayName);
            }
            return null;
        }

        /// <summary>
        /// Every attribute built here has ID 0; flags default to 0, and no caller in this class
        /// passes another value.
        /// </summary>
        [ExcludeFromCodeCoverage] // Unable to implement mock of typed dotted address when testing
        private static PartialAttribute getPartialAttributeFromAttribute(long partialId, string dataAddressStr, string displayName, long flags = 0)
        {
            return new PartialAttribute(0, partialId, displayName, dataAddressStr, flags);
        }
    }
}
