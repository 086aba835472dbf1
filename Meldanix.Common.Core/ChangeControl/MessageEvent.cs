/*
 * Formatting is put off until GetMessage, so one event can be shown in several cultures.
 */
using System;
using System.Globalization;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// A logged message, given as a format string and its arguments.
    /// </summary>
    public class MessageEvent : ILogEvent {
        private readonly string _format;
        private readonly object[] _args;

        public MessageEvent(string format, params object[] args) {
            _format = format;
            _args = args ?? new object[0];
        }

        public string GetMessage(CultureInfo culture) {
            // With no arguments the format comes back untouched, so "{x}" stays "{x}" instead of
            // making string.Format throw.
            return _args.Length == 0 ? _format : string.Format(culture, _format, _args);
        }

        public override string ToString() {
            return GetMessage(CultureInfo.CurrentCulture);
        }
    }
}
