namespace Meldanix.WorkView.Core.Solutions
{
    using System;
    using System.Collections.Generic;

    using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;

    /// <summary>
    /// Used to hold the base information about a stock or default view item
    /// </summary>
    public class StockViewItem : IViewItem
    {
        /// <summary>
        /// Resolves the stored display name and help text as lookup keys on every read, so the raw
        /// constructor values are keys, not shown text.
        /// </summary>
        private readonly ICoreAbsStrings _strings;

        private Position _displayNamePos = Position.Top;
        private long _id;
        private string _itemName;
        private ItemType _type;
        private string _displayName;
        private string _helpText = string.Empty;
        private long _viewID;

        /// <summary>
        /// Gets the custom styles to be applied to this view item. The values have been resolved for all variables.
        /// </summary>
        public IReadOnlyDictionary<string, string> Styles { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Only this assembly creates stock items. ViewID is never assigned here, so it stays zero,
        /// and Styles starts as an empty dictionary.
        /// </summary>
        internal StockViewItem(long id, ItemType viType, string itemName, string displayName, Position displayNamePosition, string helptext, ICoreAbsStrings strings)
        {
            _id = id;
            _type = viType;
            _itemName = itemName;
            _displayName = displayName;
            _displayNamePos = displayNamePosition;
            _helpText = helptext;
            _strings = strings;
        }

        #region IViewItem Members

        public long ID => _id;

        /// <inheritdoc />
        public long SequenceID { get; set; }

        /// <summary>
        /// Gets the name of the item to use in the menu system
        /// </summary>
        public string ItemName => _itemName;

        public ItemType Type => _type;

        /// <summary>
        /// Looked up on each access rather than once, so the result follows whatever the string
        /// source returns at call time.
        /// </summary>
        public string DisplayName => _strings.GetString(_displayName);

        /// <summary>
        /// Gets the localized display name.
        /// </summary>
        public string DisplayNameLocalized => DisplayName;

        public Position DisplayNamePos => _displayNamePos;

        public long Flags { get; set; }

        public string HelpText => _strings.GetString(_helpText);

        /// <summary>
        /// Gets the ID of the view this view item belongs to.
        /// </summary>
        public long ViewID => _viewID;

        /// <summary>
        /// When implemented, this method will get any additional CSS classes to be applied to the control.
        /// </summary>
        public string AdditionalCssClasses => string.Empty;

        #endregion

        /// <summary>
        /// Orders items by ID alone; SequenceID and names take no part in the comparison.
        /// </summary>
        public int CompareTo(object obj)
        {
            IViewItem otherItem = obj as IViewItem;
            return ID.CompareTo(otherItem.ID);
        }
    }
}
