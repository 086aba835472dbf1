/*
 * Wraps one Schema.rmcomponent record as an IV3Component. The scalar properties read and write the
 * record's fields directly. Properties, styles and scripts are held in separate lists that start
 * empty and that callers can replace. UUID and slot name are read from the component's own
 * property values through extension helpers. Help text is resolved lazily: the plain text comes
 * from the description provider using the descrid property, and the localized text builds on it.
 * Both results are cached per instance once they are non-empty.
 */
using Schema = FenteLor;
using System;
using System.Collections.Generic;
using Meldanix.Core.WorkView;
using Meldanix.Logging;
using Meldanix.WorkView;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;
using CCACI = Meldanix.WorkView.CoreAbstractions.Meldanix.Core;
namespace Meldanix.Core.WorkView.Solutions
{
    /// <summary>
    /// The base container holds the record exposed as DataObject, and every mapped property below
    /// reads and writes it without keeping separate copies of the values in this class.
    /// </summary>
    internal class Component : Meldanix.WorkView.Core.BasicDataObjectContainer<Schema.rmcomponent>, IV3Component
    {
        public string DataSourceName { get; private set; }

        private readonly IDescriptionProvider _descriptionProvider;

        private readonly CCACI.ICoreAbsLocalizedConfigItemProvider _localizedConfigItemProvider;

        /// <summary>
        /// These start as empty lists in the constructor, but the setters below can replace them
        /// with any list, including null.
        /// </summary>
        private IList<IComponentProp> _properties;
        private IList<IComponentStyle> _styles;
        private IList<IComponentScript> _scripts;
        /// <summary>
        /// These cache the resolved help texts; they start null and count as unresolved while null
        /// or empty.
        /// </summary>
        private string _helpText;
        private string _localizedHelpText;

        /// <summary>
        /// This is public and static, so changing it alters the Name check for every instance.
        /// </summary>
        public static int MaxNameLength = 255;

        public Component(string dataSourceName, Schema.rmcomponent dataObject, IDescriptionProvider descriptionProvider, CCACI.ICoreAbsLocalizedConfigItemProvider localizedConfigItemProvider): base(dataObject)
        {
            DataSourceName = dataSourceName;
            _descriptionProvider = descriptionProvider;
            _localizedConfigItemProvider = localizedConfigItemProvider;
            _properties = new List<IComponentProp>();
            _styles = new List<IComponentStyle>();
            _scripts = new List<IComponentScript>();
        }

        /// <summary>
        /// This maps to the same record field as ComponentID, so setting either one changes both.
        /// </summary>
        public long ID
        {
            get { return DataObject.rmcomponentid; }
            set { DataObject.rmcomponentid = value; }
        }

        public string Name
        {
            get { return DataObject.rmname; }
            // Null is stored as is; with the default limit of 255, a 256-character name throws
            // while a 255-character name is accepted.
            set { if (value != null && value.Length > MaxNameLength) { throw new Exception(string.Format("Component Names cannot exceed {0}", MaxNameLength)); } DataObject.rmname = value; }
        }

        public ComponentType ComponentType
        {
            // This is a plain cast, so a stored number with no matching ComponentType member still
            // comes back as that number.
            get { return (ComponentType)DataObject.rmcomponenttype; }
            set { DataObject.rmcomponenttype = (long)value; }
        }

        public long ParentID
        {
            get { return DataObject.parentid; }
            set { DataObject.parentid = value; }
        }

        public long Sequence
        {
            get { return DataObject.seqnum; }
            set { DataObject.seqnum = value; }
        }

        public long ActiveStatus
        {
            get { return DataObject.activestatus; }
            set { DataObject.activestatus = value; }
        }

        public long Flags
        {
            get { return DataObject.flags; }
            set { DataObject.flags = value; }
        }

        public long PrimaryComponentID
        {
            get { return DataObject.primarycomponentid; }
            set { DataObject.primarycomponentid = value; }
        }

        public IList<IComponentProp> Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }

        public IList<IComponentStyle> Styles
        {
            get { return _styles; }
            set { _styles = value; }
        }

        public IList<IComponentScript> Scripts
        {
            get { return _scripts; }
            set { _scripts = value; }
        }

        public Guid ComponentUUID
        {
            // Guid.Parse throws FormatException if the uuid property text is not a valid GUID.
            get { return Guid.Parse(this.GetPropertyValueAsString(ComponentProperty.uuid)); }
        }

        public string SlotName
        {
            get { return this.GetPropertyValueAsString(ComponentProperty.slotid); }
        }

        public string GetHelpTextPropertyResolved()
        {
            // An empty result is not treated as resolved, so a component without help text repeats
            // the lookup on every call.
            if (_helpText.IsNullOrEmpty())
            {
                long descrId = this.GetPropertyValueAsLong(ComponentProperty.descrid);
                // A descrid of 0 means there is no description, so both caches are set empty
                // without calling the provider.
                if (descrId == 0)
                {
                    _helpText = string.Empty;
                    _localizedHelpText = string.Empty;
                }
                else
                {
                    // The non-cached lookup goes to the provider each time this line is reached;
                    // only this object's field keeps the result.
                    IDescription description =  _descriptionProvider.FromIDNonCache(DataSourceName, descrId);
                    if (description != null)
                    {
                        _helpText = description.RmDescription;
                    }
                    else
                    {
                        _helpText = string.Empty;
                    }
                }
            }

            return _helpText;
        }

        public string GetHelpTextLocalizedPropertyResolved()
        {
            if (_localizedHelpText.IsNullOrEmpty())
            {
                // Resolving the plain text first fills _helpText, which both decides whether a
                // translation is looked up and serves as the fallback.
                GetHelpTextPropertyResolved();

                if (_helpText.IsNotNullOrEmpty())
                {
                    long descrId = this.GetPropertyValueAsLong(ComponentProperty.descrid);
                    ILocalizedConfigItem item = _localizedConfigItemProvider.GetLocalizedExtraInfo(DataSourceName,
                        ConfigurationItemType.COMPONENT_DESCR, descrId);
                    // When no localized item exists for this description ID, the untranslated text
                    // is returned instead.
                    _localizedHelpText = item == null ? _helpText : item.TranslatedValue;
                }
                else
                {
                    _localizedHelpText = string.Empty;
                }
            }

            return _localizedHelpText;
        }

        public long ComponentID
        {
            get { return DataObject.rmcomponentid; }
            set { DataObject.rmcomponentid = value; }
        }
    }
}
