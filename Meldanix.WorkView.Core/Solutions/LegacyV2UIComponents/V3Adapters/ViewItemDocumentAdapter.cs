/*
 * Presents a V3 field bound to a link-type attribute as a legacy V2 document view item; the
 * factory picks it over the plain attribute adapter for Link attributes. Identity, labels,
 * permissions and styling are forwarded from the field. The attach source is translated from the
 * field's content data source, and the view type comes from its behaviour flags. The leading
 * attribute ID is parsed once from the data address at construction, and Flags packs four field
 * settings into legacy document option bits.
 */
using Meldanix.Common;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Solutions;
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Solutions.LegacyV2UIComponents.V3Adapters
{
    public class ViewItemDocumentAdapter : IViewItemDocument, IV3AdaptedViewItem
    {
        private IField _fieldComponent;
        private IAttribute _attribute;
        private long _viewID;
        /// <summary>
        /// Stays 0 when DataAddress is null or empty.
        /// </summary>
        private long _attributeID;

        public ViewItemDocumentAdapter(IField fieldComponent, IAttribute attribute, long viewID)
        {
            Guard.VerifyArgumentNotNull(fieldComponent, "FieldComponent");
            Guard.VerifyArgumentNotNull(attribute, "Attribute");
            Guard.VerifyArgumentGreaterThanZero(viewID, "ViewID");

            _fieldComponent = fieldComponent;
            _attribute = attribute;
            _viewID = viewID;
            // Only the first dot-separated segment of DataAddress is kept, so "12.34" gives 12. A
            // non-numeric segment makes Convert.ToInt64 throw FormatException, which fails
            // construction.
            if (_fieldComponent.DataAddress.IsNotNullOrEmpty())
            {
                var splitAddress = _fieldComponent.DataAddress.Split('.');
                if (splitAddress.Length > 0)
                {
                    _attributeID = Convert.ToInt64(splitAddress[0]);
                }
            }
        }

        long ICoreObjectIndexedById.ID
        {
            get { return _fieldComponent.ComponentID; }
        }

        string IViewItem.ItemName
        {
            get { return _fieldComponent.Name; }
        }

        ItemType IViewItem.Type
        {
            get { return ItemType.Document; }
        }

        string IViewItem.DisplayName
        {
            get { return _fieldComponent.DisplayName; }
        }

        string IViewItem.DisplayNameLocalized
        {
            get { return _fieldComponent.DisplayNameLocalized; }
        }

        string IViewItem.HelpText
        {
            get { return _fieldComponent.HelpTextLocalized; }
        }

        long IViewItem.SequenceID
        {
            get { return _fieldComponent.TabIndex; }
        }

        long IViewItem.ViewID
        {
            get { return _viewID; }
        }

        bool IViewItemAttributeBase.IsShowLabel
        {
            get { return _fieldComponent.IsLabelVisible; }
        }

        public bool IsDisplayPlaceholder
        {
            get
            {
                return _fieldComponent.IsPlaceholderVisible;
            }
        }

        long IViewItemAttributeBase.AttributeID
        {
            get
            {
                return _attributeID;
            }
        }

        string IDataAddress.DataAddress
        {
            get { return _fieldComponent.DataAddress; }
        }

        /// <summary>
        /// This is the attribute ID the factory used to find the wrapped attribute, so for a dotted
        /// address it can differ from AttributeID.
        /// </summary>
        long IViewItemAttributeBase.LastAttributeID
        {
            get { return _fieldComponent.DataSourceID; }
        }

        public bool IsReadOnly
        {
            get
            {
                return _fieldComponent.IsReadOnly;
            }
        }

        public bool IsRequired
        {
            get
            {
                return _fieldComponent.IsRequired;
            }
        }

        public bool IsAllowImport
        {
            get
            {
                return _fieldComponent.AllowCreate;
            }
        }

        public bool IsAllowAttach
        {
            get
            {
                return _fieldComponent.AllowAddExisting;
            }
        }

        public bool IsAutoDisplay
        {
            get
            {
                return _fieldComponent.IsAutoDisplayInNewWindow;
            }
        }

        /// <summary>
        /// It is disabled if either the setting forbids it or the button is hidden.
        /// </summary>
        public bool DisableDisplayInNewWindow
        {
            get
            {
                return !_fieldComponent.AllowDisplayInNewWindow || !_fieldComponent.IsDisplayInNewWindowButtonVisible;
            }
        }

        public long AttachFromSource
        {
            get
            {
                // Only a ContentDataSource binding changes the result. Default and Filter content
                // IDs translate to their DocumentAttachFromSource values, and any other ID passes
                // through as its raw number. Every other binding yields Default.
                if (_fieldComponent.ValueDataSourceType == ComponentDataSourceType.ContentDataSource)
                {
                    switch (_fieldComponent.ValueDataSourceID)
                    {
                        case (long)ContentDataSourceType.Default:
                            return (long)DocumentAttachFromSource.Default;
                        case (long)ContentDataSourceType.Filter:
                            return (long)DocumentAttachFromSource.Filter;
                        default:
                            return _fieldComponent.ValueDataSourceID;
                    }
                }
                return (long)DocumentAttachFromSource.Default;
            }
        }

        public DocumentViewType ViewType
        {
            get
            {
                // Viewer only when ShowLinkAsViewer is set; otherwise documents show as
                // hyperlinks.
                return _fieldComponent.Behaviors.IsFlagSet(ComponentFieldBehaviors.ShowLinkAsViewer) ? DocumentViewType.Viewer : DocumentViewType.Hyperlink;
            }
        }

        public long Flags
        {
            get
            {
                var value = 0L;
                // AllowCreate sets the Import bit and AllowAddExisting sets the AttachExisting
                // bit. This matches the IsAllowImport and IsAllowAttach properties, so
                // a change to either side changes what the legacy interface sees.
                value = value.SetFlag(DocumentOption.DocumentAllowAttachExisting, _fieldComponent.AllowAddExisting);
                value = value.SetFlag(DocumentOption.DocumentAllowImport, _fieldComponent.AllowCreate);
                // The auto-display and label bits read the same field settings behind
                // IsAutoDisplay and IsShowLabel, and each SetFlag result is assigned back to
                // value.
                value = value.SetFlag(DocumentOption.DocumentAutoDisplayInNewWindow, _fieldComponent.IsAutoDisplayInNewWindow);
                value = value.SetFlag(DocumentOption.DocumentShowLabel, _fieldComponent.IsLabelVisible);
                return value;
            }
        }

        public string AdditionalCssClasses
        {
            get { return _fieldComponent.CSSClass; }
        }

        public IReadOnlyDictionary<string, string> Styles
        {
            get { return _fieldComponent.Styles; }
        }

        /// <summary>
        /// Follows the same fallback order as the attribute adapter: placeholder text, then
        /// localized help text, then localized display name, then empty. It returns empty whenever
        /// the placeholder is hidden.
        /// </summary>
        public string GetPlaceholderText()
        {
            if (IsDisplayPlaceholder)
            {
                return _fieldComponent.PlaceholderText.IsNotNullOrEmpty() ? _fieldComponent.PlaceholderText :
                    _fieldComponent.HelpTextLocalized.IsNotNullOrEmpty() ? _fieldComponent.HelpTextLocalized :
                    _fieldComponent.DisplayNameLocalized.IsNotNullOrEmpty() ? _fieldComponent.DisplayNameLocalized : string.Empty;
            }
            return string.Empty;
        }
    }
}
