/*
 * Gives string checks in extension-method form that take null without throwing.
 */
using System;

namespace Meldanix.Fhir.SmartOnFhir
{
    internal static class StringExtensions
    {
        #region Empty

        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool IsNotNullOrEmpty(this string value)
        {
            return !value.IsNullOrEmpty();
        }

        #endregion

        #region Whitespace

        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        public static bool IsNotNullOrWhiteSpace(this string value)
        {
            return !value.IsNullOrWhiteSpace();
        }

        #endregion

        #region URIs

        public static bool IsAbsoluteUri(this string value)
        {
            // TryCreate returns false instead of throwing, so null or a relative path such as
            // fhir/metadata gives false; the parsed Uri is discarded.
            return Uri.TryCreate(value, UriKind.Absolute, out var _);
        }

        public static bool IsNotAbsoluteUri(this string value)
        {
            return !value.IsAbsoluteUri();
        }

        #endregion

        public static bool IsValidEndpoint(this string value)
        {
            // A valid endpoint is non-blank and absolute; the whitespace test runs first, so "  "
            // fails without parsing.
            return value.IsNotNullOrWhiteSpace() && value.IsAbsoluteUri();
        }

        public static bool IsNotValidEndpoint(this string value)
        {
            return !value.IsValidEndpoint();
        }
    }
}
