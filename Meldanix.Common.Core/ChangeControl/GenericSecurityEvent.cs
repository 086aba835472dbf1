using System.Globalization;
using Meldanix.Localization;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// A security-relevant change control event (such as purging import backups): a message
    /// constant with its format values.
    /// </summary>
    public class GenericSecurityEvent : ILogEvent {
        private readonly string _messageConstant;
        private readonly string[] _formatValues;

        public GenericSecurityEvent(string messageConstant, params string[] formatValues) {
            _messageConstant = messageConstant;
            _formatValues = formatValues ?? new string[0];
        }

        /// <summary>The message constant's text for the culture, with the format values filled in.</summary>
        public string GetMessage(CultureInfo culture) {
            return Strings.GetString(_messageConstant, culture, _formatValues);
        }

        public override string ToString() {
            return GetMessage(CultureInfo.CurrentUICulture);
        }
    }
}
