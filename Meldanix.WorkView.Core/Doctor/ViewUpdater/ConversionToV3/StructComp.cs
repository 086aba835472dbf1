/*
 * In-memory V3 component used while converting legacy screens. It wraps an IV3Component, made by
 * the helper factory around a fresh rmcomponent, and forwards most members to it. Each instance
 * gets a new Guid, stored as a UUID property next to a Version property of 1, and takes its
 * sequence number from the parent's ChildCount. SetProperty, SetStyle and AddScript drop empty
 * input and link each added item back to this component. For styles and scripts they replace an
 * existing entry rather than add a duplicate. GetDataObjectCopy hands out the wrapped record for
 * storage.
 */
using HtmlAgilityPack;
using Meldanix.Common;
using Meldanix.Common.Core.WorkView;
using FenteLor;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.ConversionToV3
{
    /// <summary>
    /// Intermediary platform for intermediary solution
    /// </summary>
    internal class StructComp : IV3Component, IPropertiedComponent, IDataObjectContainer<rmcomponent>
    {
        /// <summary>
        /// New Guid per instance, exposed as the UUID string; separate from ComponentUUID, which is
        /// read from the wrapped item.
        /// </summary>
        private Guid _uuID;
        internal StructComp Parent { get; private set; }
        /// <summary>
        /// Next sequence number to give a child; the constructor of each child post-increments it.
        /// </summary>
        internal long ChildCount { get; set; }

        internal StructComp PrimaryComponent { get; set; }

        internal string UUID { get { return _uuID.ToString(); } }
        internal List<exporttranslate> ExportTranslateItems { get; set; }

        /// <summary>
        /// Creates the component.
        /// </summary>
        /// <param name="compType">Type of the comp.</param>
        /// <param name="parentComponent">The parent component.</param>
        public StructComp(string dataSourceName, ComponentType compType, StructComp parentComponent, IHelperObjectFactory helperObjectFactory, IDescriptionServicePrivate descriptionServicePrivate)
        {
            _uuID = Guid.NewGuid();
            DataSourceName = dataSourceName;
            _wrappedItem = helperObjectFactory.CreateV3Component(dataSourceName, new rmcomponent());
            ComponentType = compType;
            Parent = parentComponent;
            // First child gets 0 and the parent's count becomes 1, the second gets 1; a root
            // component gets 0 and touches no counter.
            Sequence = parentComponent == null ? 0 : parentComponent.ChildCount++;
            ExportTranslateItems = new List<exporttranslate>();

            //v4 set this component UUID as a Property. We will repeat that here.
            long statusFlags = 0;
            // Flags are combined in a local long and assigned once through the pass-through
            // ActiveStatus.
            FlagUtility.SetFlag(ref statusFlags, global::Meldanix.WorkView.ComponentActiveStatusFlags.Enabled, true);
            FlagUtility.SetFlag(ref statusFlags, global::Meldanix.WorkView.ComponentActiveStatusFlags.Relinkable, true);
            ActiveStatus = statusFlags;
            // Must run after _wrappedItem is assigned, because SetProperty adds to the wrapped
            // item's Properties list.
            SetProperty(new StructCompProp(dataSourceName, ComponentProperty.UUID, UUID, helperObjectFactory, descriptionServicePrivate));
            //v4 sets the version to 1.
            SetProperty(new StructCompProp(dataSourceName, ComponentProperty.Version, 1, helperObjectFactory, descriptionServicePrivate, StructCompProp.ComponentPropertyImportObjectType.String, null));
        }

        internal void SetProperty(StructCompProp property)
        {
            // A property is kept only if it carries a non-empty string value, description text or
            // resource data; otherwise it is silently dropped and its Component stays unset.
            if (property != null && (StringUtils.IsNotNullOrEmpty(property.Value) || (property.Description != null && StringUtils.IsNotNullOrEmpty(property.Description.RmDescription)) || (property.Resource != null && StringUtils.IsNotNullOrEmpty(property.Resource.ResourceData))))
            {
                property.Component = this;
                Properties.Add(property);
            }
        }

        internal void SetPropertyRange(IEnumerable<StructCompProp> properties)
        {
            foreach (var prop in properties)
            {
                SetProperty(prop);
            }
        }

        /// <summary>
        /// Replaces instead of adding a duplicate style
        /// </summary>
        /// <param name="style"></param>
        internal void SetStyle(StructCompStyle style)
        {
            if (style != null)
            {
                // An empty value is ignored, so this cannot clear an existing style.
                if(StringUtils.IsNotNullOrEmpty(style.Value)) { 
                    // Matches by name ignoring case; only the value is overwritten, so the
                    // existing object keeps its own Name casing and Component, and the cast
                    // requires the match to be a StructCompStyle.
                    var existingStyle = (StructCompStyle)Styles.FirstOrDefault(x => x.Name.Equals(style.Name, StringComparison.InvariantCultureIgnoreCase));
                    if (existingStyle != null)
                    { //u sually s tyletagtranslator gets this in first.
                        existingStyle.Value = style.Value;
                    }
                    else
                    {
                        style.Component = this;
                        Styles.Add(style);
                    }
                }
            }
        }

        internal void SetStyleRange(IEnumerable<StructCompStyle> styles)
        {
            foreach (var style in styles)
            {
                SetStyle(style);
            }
        }

        internal void AddScript(StructCompScript script)
        {
            if (script != null && StringUtils.IsNotNullOrEmpty(script.ScriptText))
            {
                // One script per event type: a later script for the same event replaces the
                // earlier one's text instead of being added.
                var existingScript = (StructCompScript)Scripts.FirstOrDefault(x => x.EventType == script.EventType);
                if (existingScript != null)
                {
                    existingScript.ScriptText = script.ScriptText;
                }
                else
                {
                    script.Component = this;
                    Scripts.Add(script);
                }
            }
        }

        #region Pass through members
        public long ID { get { return _wrappedItem.ID; } set { _wrappedItem.ID = value; } }
        public long ComponentID { get { return _wrappedItem.ComponentID; } set { _wrappedItem.ComponentID = value; } }
        public string Name { get { return _wrappedItem.Name; } set { _wrappedItem.Name = value; } }
        public ComponentType ComponentType { get { return _wrappedItem.ComponentType; } set { _wrappedItem.ComponentType = value; } }
        public long ParentID { get { return _wrappedItem.ParentID; } set { _wrappedItem.ParentID = value; } }
        public long Sequence { get { return _wrappedItem.Sequence; } set { _wrappedItem.Sequence = value; } }
        /// <summary>
        /// Read-only and taken from the wrapped item, unlike the UUID property set in the
        /// constructor.
        /// </summary>
        public Guid ComponentUUID { get { return _wrappedItem.ComponentUUID; } }
        public long ActiveStatus { get { return _wrappedItem.ActiveStatus; } set { _wrappedItem.ActiveStatus = value; } }
        public IList<IComponentStyle> Styles { get { return _wrappedItem.Styles; } set { _wrappedItem.Styles = value; } }
        public IList<IComponentScript> Scripts { get { return _wrappedItem.Scripts; } set { _wrappedItem.Scripts = value; } }
        public IList<IComponentProp> Properties { get { return ((IPropertiedComponent)_wrappedItem).Properties; } set { ((IPropertiedComponent)_wrappedItem).Properties = value; } }
        public string DataSourceName { get; private set; }
        public long PrimaryComponentID { get { return _wrappedItem.PrimaryComponentID; } set { _wrappedItem.PrimaryComponentID = value; } }

        public string GetHelpTextPropertyResolved()
        {
            return _wrappedItem.GetHelpTextPropertyResolved();
        }

        public string GetHelpTextLocalizedPropertyResolved()
        {
            return _wrappedItem.GetHelpTextLocalizedPropertyResolved();
        }

        public rmcomponent GetDataObjectCopy()
        {
            return ((IDataObjectContainer<rmcomponent>)_wrappedItem).GetDataObjectCopy();
        }
        #endregion

        public string SlotName { get { return _wrappedItem.SlotName; } }

        //Pass through member implementation
        readonly IV3Component _wrappedItem;
    }
}
