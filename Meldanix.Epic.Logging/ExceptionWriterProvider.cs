/*
 * Holds one static IExceptionWriter that WriteException forwards to. It defaults to
 * MeldanixDiagnosticsExceptionWriter, callers can replace it through Current, and ResetToDefault
 * restores the default.
 */
using Meldanix.Common;
using System;
using System.ComponentModel;
using System.Runtime.ExceptionServices;

namespace Meldanix.Epic.Logging
{
    internal static class ExceptionWriterProvider
    {
        private static IExceptionWriter _current;

        internal static IExceptionWriter Current
        {
            get
            {
                return _current;
            }
            set
            {
                // The null check keeps Current non-null after the static constructor has run, so
                // WriteException never has to test it.
                Guard.VerifyArgumentNotNull(value, "IExceptionWriter");
                _current = value;
            }
        }

        static ExceptionWriterProvider()
        {
            ResetToDefault();
        }

        internal static void WriteException(Exception exception, [Localizable(false)] string message)
        {
            Current.WriteException(exception, message);
        }

        internal static void ResetToDefault()
        {
            Current = new MeldanixDiagnosticsExceptionWriter();
        }
    }
}
