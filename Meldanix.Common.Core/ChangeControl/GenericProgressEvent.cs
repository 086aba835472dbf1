using System;
using System.Globalization;
using Meldanix.Localization;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// A progress note of an import or export: when, which step, and a message constant with its
    /// format values.
    /// </summary>
    public class GenericProgressEvent : ILogEvent {
        private readonly string[] _messageValues;

        public GenericProgressEvent(DateTime time, string currentStep, string message, params string[] messageValues) {
            Time = time;
            CurrentStep = currentStep;
            Message = message;
            _messageValues = messageValues ?? new string[0];
        }

        public DateTime Time { get; }

        public string CurrentStep { get; }

        public string Message { get; }

        /// <summary>The message constant's text for the culture, with the format values filled in.</summary>
        public string GetMessage(CultureInfo culture) {
            return Strings.GetString(Message, culture, _messageValues);
        }

        public override string ToString() {
            return GetMessage(CultureInfo.CurrentUICulture);
        }
    }
}
