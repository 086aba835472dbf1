/*
 * An event in a change control log that renders its message text for a given culture.
 */
using System;
using System.Globalization;

namespace Meldanix.Common.Core.ChangeControl {
    public interface ILogEvent {
        string GetMessage(CultureInfo culture);
    }
}
