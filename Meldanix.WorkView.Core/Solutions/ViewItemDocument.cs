/*
 * Represents a document view item backed by an rmviewitemdocument record that holds a data
 * address, a view type, an attach source and a raw long flags column. Document options are read
 * and written as bits of that column through GetFlag and SetFlag. The dotted address is parsed
 * lazily into first and last attribute IDs. Placeholder, read-only, required and new-window
 * settings are fixed at false with no setters, and the placeholder text is always empty.
 */
namespace Meldanix.WorkView.Core.Solutions
{
    using Meldanix.Common;
    using Meldanix.Data;
    using Meldanix.Providers;
    using FenteLor;
    using Meldanix.WorkView.Solutions;
    using Meldanix.Types;
    using System;

    public class ViewItemDocument : ViewItem<rmviewitemdocument>, IViewItemDocument
    {
        #region Fields

        /// <summary>
        /// A value of -1 marks the address as not yet parsed; an empty address leaves both at -1,
        /// so each read retries.
        /// </summary>
        private long _attributeId = -1;
        private long _lastAttributeId = -1;

        #endregion Fields

        public ViewItemDocument(string dataSourceName, rmviewitem viewItem, IV2StyleProvider styleProvider, ILocalizedConfigItemProvider localizedConfigItemProvider, rmviewitemdocument dObj)
            : base(dataSourceName, viewItem, styleProvider, localizedConfigItemProvider, dObj)
        {
        }

        public override long ExtendedViewItemPrimaryID
        {
            get
            {
                return this.ExtendedViewItemDataObject.viewitemdocid;
            }
            set
            {
                this.ExtendedViewItemDataObject.viewitemdocid = value;
            }
        }

        /// <summary>
        /// Exposes the same viewitemid column that SetExtendedViewItemId writes, so setting either
        /// one changes the other.
        /// </summary>
        public long ViewItemID
        {
            get
            {
                return this.ExtendedViewItemDataObject.viewitemid;
            }
            set
            {
                this.ExtendedViewItemDataObject.viewitemid = value;
            }
        }

        #region IViewItemDocument Members

        public override string DataAddress
        {
            get
            {
                return this.ExtendedViewItemDataObject.dataaddress;
            }

            set
            {
                this.ExtendedViewItemDataObject.dataaddress = value;
            }
        }

        public DocumentViewType ViewType
        {
            get
            {
                // Narrowed to int before the DocumentViewType cast; the setter stores the enum's
                // numeric value.
                return (DocumentViewType)(int)this.ExtendedViewItemDataObject.viewtype;
            }

            set
            {
                this.ExtendedViewItemDataObject.viewtype = Convert.ToInt64(value);
            }
        }

        public long AttachFromSource
        {
            get
            {
                return this.ExtendedViewItemDataObject.attachfromsource;
            }
            set
            {
                this.ExtendedViewItemDataObject.attachfromsource = value;
            }
        }

        /// <summary>
        /// Unlike the attribute item, the flags are exposed as a plain long, so no int narrowing
        /// occurs on read.
        /// </summary>
        public long ViewItemDocumentFlags
        {
            get { return this.ExtendedViewItemDataObject.flags; }
            set { this.ExtendedViewItemDataObject.flags = value; }
        }

        public bool IsAllowAttach
        {
            get { return this.GetFlag(DocumentOption.IsAllowAttach); }
            set { this.SetFlag(value, DocumentOption.IsAllowAttach); }
        }

        public bool IsAllowImport
        {
            get { return this.GetFlag(DocumentOption.IsAllowImport); }
            set { this.SetFlag(value, DocumentOption.IsAllowImport); }
        }

        public bool IsAutoDisplay
        {
            get { return this.GetFlag(DocumentOption.IsAutoDisplay); }
            set { this.SetFlag(value, DocumentOption.IsAutoDisplay); }
        }

        public bool IsShowLabel
        {
            get { return this.GetFlag(DocumentOption.IsShowLabel); }
            set { this.SetFlag(value, DocumentOption.IsShowLabel); }
        }


        #endregion IViewItemDocument Members

        protected override void SetExtendedViewItemId(long viewItemId)
        {
            this.ExtendedViewItemDataObject.viewitemid = viewItemId;
        }

        public bool GetFlag(DocumentOption option)
        {
            return FlagUtility.IsFlagSet(this.ViewItemDocumentFlags, option);
        }

        public void SetFlag(bool setting, DocumentOption option)
        {
            // FlagUtility's result is stored straight back as the long flags value, so the change
            // lands in the record's flags column.
            this.ViewItemDocumentFlags = FlagUtility.SetFlag(this.ViewItemDocumentFlags, option, setting);
        }

        public long AttributeID
        {
            get
            {
                // Parsing fills both IDs at once, so the first read of either one sets the other
                // too; later address changes are not picked up once parsed.
                if (-1 == _attributeId)
                {
                    this.setAttributeIds();
                }

                return _attributeId;
            }
        }

        public long LastAttributeID
        {
            get
            {
                if (-1 == _lastAttributeId)
                {
                    this.setAttributeIds();
                }

                return _lastAttributeId;
            }
        }

        /// <summary>
        /// Documents never show a placeholder, are never read-only or required, and never disable
        /// opening in a new window; these are constants, not stored flags.
        /// </summary>
        public bool IsDisplayPlaceholder
        {
            get { return false; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool IsRequired
        {
            get { return false; }
        }

        public bool DisableDisplayInNewWindow
        {
            get { return false; }
        }

        private void setAttributeIds()
        {
            // For example, 3.8 gives AttributeID 3 and LastAttributeID 8; a non-numeric segment
            // makes Convert.ToInt64 throw FormatException.
            string[] parts = this.ExtendedViewItemDataObject.dataaddress.Split(new char[] { '.' });

            if (!this.ExtendedViewItemDataObject.dataaddress.Equals("")
                && parts.Length != 0)
            {
                _attributeId = Convert.ToInt64(parts[0]);
                _lastAttributeId = Convert.ToInt64(parts[parts.Length - 1]);
            }
        }

        /// <summary>
        /// Document view items have no placeholder text, so this method returns an empty string.
        /// </summary>
        /// <returns></returns>
        public string GetPlaceholderText()
        {
            return string.Empty;
        }
    }
}
