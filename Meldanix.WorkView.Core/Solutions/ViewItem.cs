/*
 * Wraps an rmviewitem data record and exposes its columns as view item properties, converting the
 * stored long codes to ItemType and Position enums and back. Localized display names are asked of
 * the localized config item provider on every read, while custom styles are loaded from the style
 * provider once and then cached. Typed accessors such as Attribute or Button cast the instance to
 * a more specific view item interface. Members that only specialised items can answer throw or
 * return empty here until a subclass overrides them.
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
    using System.Collections.Generic;
    using Guard = Meldanix.Common.Guard;

    public class ViewItem : BasicDataObjectContainer<rmviewitem>, IV2ViewItem
    {
        private readonly ILocalizedConfigItemProvider _localizedConfigItemProvider;
        private readonly IV2StyleProvider _styleProvider;

        private long _oldID;
        /// <summary>
        /// Marked volatile so the unlocked null check in Styles sees a fully built dictionary once
        /// another thread has assigned it; it stays null until Styles is first read.
        /// </summary>
        private volatile Dictionary<string, string> _styles;
        private readonly object _stylesLock = new object();

        public ViewItem(string dataSourceName, rmviewitem viewItem, IV2StyleProvider styleProvider, ILocalizedConfigItemProvider localizedConfigItemProvider)
            : base(viewItem)
        {
            // The data source name and both providers are checked here because every later style
            // and localized-name lookup passes them on.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            Guard.VerifyArgumentNotNull(styleProvider, nameof(styleProvider));
            _styleProvider = styleProvider;
            DataSourceName = dataSourceName;
            Guard.VerifyArgumentNotNull(localizedConfigItemProvider, nameof(localizedConfigItemProvider));
            _localizedConfigItemProvider = localizedConfigItemProvider;
        }

        /// <summary>
        /// Gets or sets the data source name.
        /// </summary>
        public string DataSourceName { get; set; }

        #region IViewItem Members

        public virtual long ID
        {
            get
            {
                return this.DataObject.viewitemid;
            }

            set
            {
                this.DataObject.viewitemid = value;
            }
        }

        public long SequenceID
        {
            get
            {
                return this.DataObject.sequenceid;
            }

            set
            {
                this.DataObject.sequenceid = value;
            }
        }

        public string ItemName
        {
            get
            {
                return this.DataObject.itemname;
            }

            set
            {
                this.DataObject.itemname = value;
            }
        }

        public ItemType Type
        {
            get
            {
                // The stored long is narrowed to int before the enum cast; in the default
                // unchecked context a value beyond the int range would wrap rather than fail.
                return (ItemType)(int)this.DataObject.rmviewitemtype;
            }

            set
            {
                // Convert.ToInt64 on an enum yields its underlying numeric value, so an enum
                // member with value 3 is stored as 3.
                this.DataObject.rmviewitemtype = Convert.ToInt64(value);
            }
        }

        public string DisplayName
        {
            get
            {
                return this.DataObject.displayname;
            }

            set
            {
                this.DataObject.displayname = value;
            }
        }

        public string DisplayNameLocalized
        {
            get
            {
                // Asked again on every read, with no caching; when the provider has no translation
                // for this view item, the raw stored DisplayName is returned instead.
                var localizedName = _localizedConfigItemProvider.GetLocalizedName(this.DataSourceName, ConfigurationItemType.ViewItem, this.ID);
                return localizedName == null
                    ? this.DisplayName
                    : localizedName.TranslatedValue;
            }
        }

        public Position DisplayNamePos
        {
            get
            {
                return (Position)(int)this.DataObject.displaynamepos;
            }

            set
            {
                this.DataObject.displaynamepos = Convert.ToInt64(value);
            }
        }

        public long Flags
        {
            get
            {
                return this.DataObject.flags;
            }

            set
            {
                this.DataObject.flags = value;
            }
        }

        public string HelpText
        {
            get
            {
                return this.DataObject.helptext;
            }

            set
            {
                this.DataObject.helptext = value;
            }
        }

        public long ViewID
        {
            get
            {
                return this.DataObject.viewid;
            }

            set
            {
                this.DataObject.viewid = value;
            }
        }

        /// <summary>
        /// Held only in this object and never written to the data record.
        /// </summary>
        public long OldID
        {
            get
            {
                return _oldID;
            }
            set
            {
                _oldID = value;
            }
        }

        /// <summary>
        /// Gets the custom styles to be applied to this view item. The values have been resolved for all variables.
        /// </summary>
        public IReadOnlyDictionary<string, string> Styles
        {
            get
            {
                // Double-checked initialisation: the outer test skips the lock once styles exist,
                // and the ??= inside the lock stops two threads that both saw null from each
                // calling the style provider.
                if (_styles == null)
                {
                    lock (_stylesLock)
                    {
                        // Apparently this is the fastest way to ensure thread-safe initialization.
                        // https://csharpindepth.com/articles/singleton
                        _styles ??= getViewItemStyles();
                    }
                }

                // There is no setter, so the map returned is the one loaded on first access for
                // the ID and data source at that moment; a later ID change does not reload it.
                return _styles;
            }
        }

        /// <summary>
        /// When implemented, this method will get any additional CSS classes to be applied to the control.
        /// </summary>
        public string AdditionalCssClasses => string.Empty;

        public virtual void GenerateID(string dataSourceName)
        {
            // Replaces ID with a new key generated for the rmviewitem table in the given data
            // source; OldID is not changed here.
            ID = KeyGenerator.GenerateKey<rmkey>(dataSourceName, TableDefinitionManager.GetTableDefinition<rmviewitem>().TableName);
        }

        /// <summary>
        /// Each of these accessors uses an as cast, so it returns this object when the runtime type
        /// implements that interface and null otherwise.
        /// </summary>
        public IV2ViewItemAttribute Attribute
        {
            get { return this as IV2ViewItemAttribute; }
        }

        public IViewItemButton Button
        {
            get { return this as IViewItemButton; }
        }

        public IV2ViewItemFilter Filter
        {
            get { return this as IV2ViewItemFilter; }
        }

        public IViewItemIFrame IFrame
        {
            get { return this as IViewItemIFrame; }
        }

        public IViewItemFolder Folder
        {
            get { return this as IViewItemFolder; }
        }

        public IViewItemDocument Document
        {
            get { return this as IViewItemDocument; }
        }

        public IViewItemCheckList CheckList
        {
            get { return this as IViewItemCheckList; }
        }

        public IViewItemHyperlink Hyperlink
        {
            get { return this as IViewItemHyperlink; }
        }

        public IV2ViewItemLabel Label
        {
            get { return this as IV2ViewItemLabel; }
        }

        /// <summary>
        /// The base item has no data address: reads give an empty string and writes throw, so only
        /// subclasses that override it accept an address.
        /// </summary>
        public virtual string DataAddress
        {
            get
            {
                return string.Empty;
            }
            set
            {
                throw new InvalidOperationException("This type does not support setting of a dotted address");
            }
        }

        #endregion

        #region IV2ViewItem Members

        /// <summary>
        /// Both accessors throw here; a specialised view item must override them to map its own
        /// extended table's key column.
        /// </summary>
        public virtual long ExtendedViewItemPrimaryID
        {
            get
            {
                throw new InvalidOperationException("The derived type must define its primary view item id.");
            }
            set
            {
                throw new InvalidOperationException("The derived type must define its primary view item id.");
            }
        }

        #endregion

        /// <summary>
        /// Builds a fresh name-to-resolved-value map; a null style list yields an empty map, and
        /// when two styles share a name the later one overwrites the earlier.
        /// </summary>
        private Dictionary<string, string> getViewItemStyles()
        {
            var retValue = new Dictionary<string, string>();

            var styles = _styleProvider.GetStyles(DataSourceName, ID);
            if (styles != null)
            {
                foreach (IV2Style style in styles)
                {
                    retValue[style.Name] = style.ResolvedValue;
                }
            }

            return retValue;
        }

        /// <inheritdoc />
        public int CompareTo(object obj)
        {
            // Orders by ID alone; the argument must be an IViewItem, since the cast result is
            // dereferenced without a null check.
            var otherItem = obj as IViewItem;
            return ID.CompareTo(otherItem.ID);
        }
    }
}
