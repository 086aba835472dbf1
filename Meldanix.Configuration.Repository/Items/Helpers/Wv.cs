/*
 * Describes WorkView properties and style editors as small immutable descriptor objects.
 * WVPropertyInfo pairs a caller-supplied property key with the way its value is read. Its
 * subclasses fix that reading: a repository item ID of a known item type, an item ID whose type is
 * worked out from another property through a supplied callback, or a dotted address.
 * WVStyleDisplayer records which editor kind shows a style value, and only its nested classes can
 * derive from it.
 */
using System;
using System.Collections.Generic;
using Meldanix.Unity.Workflow;
using Meldanix.Types;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
    /// <summary>
    /// TEnum is the caller's property key type; by default a property is a Standard value with item
    /// type Unknown.
    /// </summary>
    public class WVPropertyInfo<TEnum>
    {
        public enum PropertyValueType
        {
            Standard = 0,
            ItemID = 1,
            DottedAddress = 2,
            DynamicItemID = 3
        }

        private TEnum _propertyType;
        public TEnum PropertyType { get { return _propertyType; } }

        private RepositoryItemType _valueItemType;
        public RepositoryItemType ValueItemType { get { return _valueItemType; } }

        private PropertyValueType _valueType;
        public PropertyValueType ValueType { get { return _valueType; } }

        public WVPropertyInfo(TEnum propertyType, PropertyValueType valueType = 
            PropertyValueType.Standard, RepositoryItemType itemType = 
            RepositoryItemType.Unknown)
        {
            _propertyType = propertyType;
            _valueItemType = itemType;
            _valueType = valueType;
        }
    }

    /// <summary>
    /// Marks the value as an item ID whose repository item type is given when the descriptor is
    /// built.
    /// </summary>
    public class WVIDPropertyInfo<TEnum> : WVPropertyInfo<TEnum>
    {
        public WVIDPropertyInfo(TEnum propertyType, RepositoryItemType itemType):
            base(propertyType, PropertyValueType.ItemID, itemType)
        {

        }
    }

    /// <summary>
    /// ValueItemType stays Unknown here because the item type depends on the value and is looked up
    /// through the callback.
    /// </summary>
    public class WVDynamicIDPropertyInfo<TEnum> : WVPropertyInfo<TEnum>
    {
        private TEnum _typePropertyType;
        private Func<TEnum, string, RepositoryItemType> _fnGetRepositoryItemType;

        public WVDynamicIDPropertyInfo(TEnum idPropertyType, TEnum typePropertyType, 
            Func<TEnum, string, RepositoryItemType> fnGetRepositoryItemType) :
            base(idPropertyType, PropertyValueType.DynamicItemID)
        {
            this._fnGetRepositoryItemType = fnGetRepositoryItemType;
            this._typePropertyType = typePropertyType;
        }

        public TEnum TypePropertyType { get { return _typePropertyType; } }

        public RepositoryItemType GetRepositoryItemType(string value)
        {
            // The callback receives the key of the property holding the type together with the
            // given value.
            return _fnGetRepositoryItemType(TypePropertyType, value);
        }
    }

    /// <summary>
    /// The item type is always DottedAddress.
    /// </summary>
    public class WVDottedAddressPropertyInfo<TEnum> : WVPropertyInfo<TEnum>
    {
        public WVDottedAddressPropertyInfo(TEnum propertyType) : 
            base(propertyType, PropertyValueType.DottedAddress, RepositoryItemType.DottedAddress)
        {

        }
    }

    public abstract class WVStyleDisplayer
    {
        /// <summary>
        /// A private constructor means only the nested displayer classes can derive from this
        /// class.
        /// </summary>
        private WVStyleDisplayer(StyleValueDisplayTypes valueType)
        {
            this.ValueType = valueType;
        }

        public StyleValueDisplayTypes ValueType { get; private set; }

        public class WVTextFieldStyleDisplayer : WVStyleDisplayer
        {
            public WVTextFieldStyleDisplayer() : base(StyleValueDisplayTypes.TextField) { }
        }

        public class WVColorSelectorStyleDisplayer : WVStyleDisplayer
        {
            public WVColorSelectorStyleDisplayer() : base(StyleValueDisplayTypes.ColorSelector) { }
        }

        public class WVComboboxStyleDisplayer : WVStyleDisplayer
        {
            public WVComboboxStyleDisplayer(IReadOnlyList<NameDisplayObjectPair> comboboxValues) : 
                base(StyleValueDisplayTypes.ComboBox)
            {
                // The list is stored by reference, as given.
                this.ComboboxValues = comboboxValues;
            }

            public IReadOnlyList<NameDisplayObjectPair> ComboboxValues { get; private set; }
        }
    }
}
