/*
 * Exposes a wrapped template component through IField, mostly by reading one string or long
 * property, or one UI or permission flag bit, from it on each access. The display name is
 * localized through the config-item provider, falling back to the raw name. The value data source
 * is resolved in steps: resolveDataAddress parses the dotted DataAddress property once and caches
 * it, resolveLastAttribute looks up the attribute named by its last element and caches it, and the
 * two resolve methods use that attribute to override the stored value-source properties when the
 * address has exactly one element.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Core;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
    internal class FieldComponent : ComponentBase, IField
    {
        /// <summary>
        /// Cached attribute for the last data-address element. It stays null while that element is
        /// 0 or the provider returns nothing, so in those cases the lookup is retried on every
        /// call.
        /// </summary>
        private IAttribute _lastAttribute;
        /// <summary>
        /// Parsed data address, filled on first use and never reset. Once resolved it is an empty
        /// sequence rather than null, so later changes to the component's DataAddress property are
        /// not picked up.
        /// </summary>
        private IEnumerable<long> _dataAddress;

        private readonly ICoreAbsLocalizedConfigItemProvider _localizedConfigItemProvider;
        private readonly IAttributeProvider _attributeProvider;

        public FieldComponent(IV3Component component, ICoreAbsLocalizedConfigItemProvider localizedConfigItemProvider,
            IAttributeProvider attributeProvider, IWorkViewUtility workViewUtility) : base(component, workViewUtility)
        {
            _localizedConfigItemProvider = localizedConfigItemProvider;
            _attributeProvider = attributeProvider;
        }

        #region IField Implementation

        public string DisplayName => _component.GetPropertyValueAsString(ComponentProperty.DisplayName);
        /// <summary>
        /// Looks up a translation keyed by the component's data source name and ID. Only a missing
        /// item falls back to DisplayName, so an item whose TranslatedValue is empty still returns
        /// that empty value.
        /// </summary>
        string IField.DisplayNameLocalized
        {
            get
            {
                ILocalizedConfigItem localizedItem = _localizedConfigItemProvider
                    .GetLocalizedExtraInfo(_component.DataSourceName, ConfigurationItemType.Localize_Component,
                        _component.ID);
                return localizedItem != null ? localizedItem.TranslatedValue : DisplayName;
            }
        }

        string IField.HelpText => _component.GetHelpTextPropertyResolved();
        string IField.HelpTextLocalized => _component.GetHelpTextLocalizedPropertyResolved();
        long IField.TabIndex => _component.GetPropertyValueAsLong(ComponentProperty.TabIndex);
        bool IField.IsReadOnly => _component.GetComponentUIFlagIsSet(ComponentUIFlags.IsReadOnly);
        bool IField.IsRequired => _component.GetComponentUIFlagIsSet(ComponentUIFlags.IsRequired);
        bool IField.IsAutoDisplayInNewWindow => _component.GetComponentUIFlagIsSet(ComponentUIFlags.IsAutoDisplayInNewWindow);
        bool IField.IsMultiline => _component.GetComponentUIFlagIsSet(ComponentUIFlags.IsMultiline);
        bool IField.IsDisplayInNewWindowButtonVisible => _component.GetComponentUIFlagIsSet(ComponentUIFlags.IsShowDisplayInNewWindowButton);
        bool IField.IsLabelVisible => _component.GetComponentUIFlagIsSet(ComponentUIFlags.IsLabelVisible);
        bool IField.IsPlaceholderVisible => _component.GetComponentUIFlagIsSet(ComponentUIFlags.IsPlaceholderVisible);
        string IField.PlaceholderText => _component.GetPropertyValueAsString(ComponentProperty.PlaceholderText);
        bool IField.ShowOnlyConfiguredDatasetValues => _component.GetComponentUIFlagIsSet(ComponentUIFlags.ShowOnlyConfiguredDatasetValues);
        bool IField.IsAutoCompleteOptionNoneVisible => _component.GetComponentUIFlagIsSet(ComponentUIFlags.IsAutoCompleteOptionNoneVisible);
        bool IField.IsAutoCompleteOptionOtherVisible => _component.GetComponentUIFlagIsSet(ComponentUIFlags.IsAutoCompleteOptionOtherVisible);
        bool IField.IsMultiFieldAutoComplete => _component.GetComponentUIFlagIsSet(ComponentUIFlags.IsMultiFieldAutoComplete);
        /// <summary>
        /// The three Allow members read permission flags, while the other booleans above read UI
        /// flags.
        /// </summary>
        bool IField.AllowCreate => _component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowCreate);
        bool IField.AllowAddExisting => _component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowAddExisting);
        bool IField.AllowDisplayInNewWindow => _component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowDisplayInNewWindow);

        #endregion

        #region IAddressable Implementation

        /// <summary>
        /// Returns the raw dotted string. The parsed form used for value-source resolution comes
        /// from resolveDataAddress, which reads the same property through the property list.
        /// </summary>
        string IAddressable.DataAddress => _component.GetPropertyValueAsString(ComponentProperty.DataAddress);
        bool IResizable.AllowResizing => _component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowResize);

        #endregion

        #region IDataSourceContainer Implementation

        /// <summary>
        /// Stored data source, read without the address-based override that ValueDataSourceType
        /// applies.
        /// </summary>
        ComponentDataSourceType IDataSourceContainer.DataSourceType =>
            (ComponentDataSourceType)_component.GetPropertyValueAsLong(ComponentProperty.DataSourceType);

        long IDataSourceContainer.DataSourceID =>
            _component.GetPropertyValueAsLong(ComponentProperty.DataSourceID);

        #endregion

        #region IValueDataSourceContainer Implementation

        /// <summary>
        /// Both value-source members go through the address-based resolution below, so a
        /// single-element address whose attribute carries a data ID replaces the stored
        /// value-source properties.
        /// </summary>
        ComponentDataSourceType IValueDataSourceContainer.ValueDataSourceType =>
            resolveDataSourceType();

        long IValueDataSourceContainer.ValueDataSourceID =>
            resolveValueDataSourceID();

        #endregion

        /// <summary>
        /// The behaviors flag set is stored as a long and cast directly, so bits with no named enum
        /// member pass through unchanged.
        /// </summary>
        ComponentFieldBehaviors IField.Behaviors => (ComponentFieldBehaviors)_component.GetPropertyValueAsLong(ComponentProperty.Behaviors);

        #region Private Helpers

        //Straggler from V3 implementation. This logic should never be duplicated elsewhere.
        private IAttribute resolveLastAttribute()
        {
            if (_lastAttribute == null)
            {
                // LastOrDefault yields 0 for an empty address, which the check below treats as
                // having no attribute.
                long lastDataAddressElement = resolveDataAddress().LastOrDefault();

                if (lastDataAddressElement != 0)
                    _lastAttribute = _attributeProvider.FromID(_component.DataSourceName, lastDataAddressElement);
            }

            return _lastAttribute;
        }

        private IEnumerable<long> resolveDataAddress()
        {
            if (_dataAddress == null)
            {
                // Reads the first property of type DataAddress straight from the property list.
                // The null-conditional gives null when no such property exists, and that case
                // falls to the empty branch below.
                string myDataAddress = ((IPropertiedComponent)_component).Properties
                    .FirstOrDefault(o => o.ComponentPropertyType == ComponentProperty.DataAddress)?.Value;

                if (!string.IsNullOrEmpty(myDataAddress))
                {
                    _dataAddress = WorkViewUtilities.ConvertDottedStringToInt64Array(myDataAddress);
                }
                else
                    _dataAddress = Enumerable.Empty<long>();
            }

            return _dataAddress;
        }

        private ComponentDataSourceType resolveDataSourceType()
        {
            // Resolving the attribute first also fills the address cache, so the
            // resolveDataAddress call below returns cached data.
            IAttribute lastAttribute = resolveLastAttribute();
            ComponentDataSourceType result;

            //Get Address Elements.
            IEnumerable<long> dataAddress = resolveDataAddress();

            //Check to see if it's a control value
            if (dataAddress.Count() == 1 && lastAttribute != null &&
                lastAttribute.DataID > 0)
            {
                // Example: an address holding one element whose attribute has DataID 7 gives
                // WVAction here, and 7 as the ID in resolveValueDataSourceID. With two or more
                // elements, or DataID 0, the stored properties are used instead.
                result = ComponentDataSourceType.WVAction;
            }
            //else set to normal
            else
            {
                // Falls back to the stored ValueDataSourceType property, cast to the enum.
                result =
                    (ComponentDataSourceType)
                    _component.GetPropertyValueAsLong(ComponentProperty.ValueDataSourceType);
            }

            return result;
        }

        private long resolveValueDataSourceID()
        {
            IAttribute lastAttribute = resolveLastAttribute();
            long result;

            //Get Address Elements.
            IEnumerable<long> dataAddress = resolveDataAddress();

            //Check to see if it's a control value
            if (dataAddress.Count() == 1 && lastAttribute != null && lastAttribute.DataID != 0)
            {
                result = lastAttribute.DataID;
            }
            else
            {
                // Otherwise the stored ValueDataSourceID property is returned, even when the
                // address is empty.
                result = _component.GetPropertyValueAsLong(ComponentProperty.ValueDataSourceID);
            }

            return result;
        }

        #endregion
    }
}
