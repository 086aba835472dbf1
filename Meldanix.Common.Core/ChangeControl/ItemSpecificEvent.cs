using System;
using System.Globalization;
using Meldanix.ChangeControl.Shared;
using Meldanix.Localization;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// An import or export event about one package item: the item (name, type, GUID), what went
    /// wrong, and optionally a message constant with its format values.
    /// </summary>
    public class ItemSpecificEvent : ILogEvent {
        private readonly string _messageConstant;
        private readonly string[] _formatValues;

        public ItemSpecificEvent(Name name, MigrationItemType itemType, Guid itemGuid, ImportErrorType errorType)
            : this(name, itemType, itemGuid, errorType, null) { }

        public ItemSpecificEvent(Name name, MigrationItemType itemType, Guid itemGuid, ImportErrorType errorType, string messageConstant, params string[] formatValues) {
            Name = name;
            ItemType = itemType;
            ItemGuid = itemGuid;
            ErrorType = errorType;
            _messageConstant = messageConstant;
            _formatValues = formatValues ?? new string[0];
        }

        public Name Name { get; }

        public MigrationItemType ItemType { get; }

        public Guid ItemGuid { get; }

        public ImportErrorType ErrorType { get; }

        /// <summary>
        /// The item's type and name, then the message constant's text (or, without one, the error
        /// type's), translated for the culture.
        /// </summary>
        public virtual string GetMessage(CultureInfo culture) {
            string message = _messageConstant == null
                ? ErrorType.GetTranslatedString(culture)
                : Strings.GetString(_messageConstant, culture, _formatValues);
            return string.Format(culture, "{0} '{1}': {2}", ItemType.GetTranslatedString(culture), Name == null ? string.Empty : Name.Display, message);
        }

        public override string ToString() {
            return GetMessage(CultureInfo.CurrentUICulture);
        }
    }
}
