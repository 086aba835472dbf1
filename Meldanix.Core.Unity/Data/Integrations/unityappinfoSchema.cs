namespace Meldanix.Core.Unity.Data.Integrations
{
    /// <summary>
    /// Provides information about the allowed values for properties of
    /// the <see cref="FenteLor.unityappinfo"/> data object.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This class provides a centralized way to check the validity of any
    /// property of the <see cref="FenteLor.unityappinfo"/> data
    /// object. It also provides <see langword="static" /> fields that retain
    /// information about the database schema against which properties will
    /// be checked.
    /// </para>
    /// </remarks>
    internal static class unityappinfoSchema
    {

        /// <summary>
        /// Column lengths read once from the table definition; the length checks in this class
        /// compare against these values rather than fixed numbers.
        /// </summary>
        private static readonly long MaximumUnityAppNameLength;
        private static readonly long MaximumUnityAppDescLength;
        private static readonly long MaximumIdentityNameLength;

        /// <summary>
        /// Static constructor of <see cref="Meldanix.Core.Unity.Data.Integrations.unityappinfoSchema"/>.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This constructor reads information from the database schema associated
        /// with <see cref="FenteLor.unityappinfo"/> and stores which allows
        /// offline validation of <see cref="FenteLor.unityappinfo"/>
        /// data object properties.
        /// </para>
        /// </remarks>
        static unityappinfoSchema()
        {
            // Runs once, before the first use of any member, so a failure here surfaces as a
            // TypeInitializationException on every later call, not only the first.
            var def = Meldanix.Data.TableDefinitionManager.GetTableDefinition<FenteLor.unityappinfo>(false);
            MaximumUnityAppNameLength = def.GetColumnDefinition(FenteLor.unityappinfo.Columns.UNITYAPPNAME).ColumnLength;
            MaximumUnityAppDescLength = def.GetColumnDefinition(FenteLor.unityappinfo.Columns.UNITYAPPDESC).ColumnLength;
            MaximumIdentityNameLength = def.GetColumnDefinition(FenteLor.unityappinfo.Columns.IDENTITYNAME).ColumnLength;
        }

        /// <summary>
        /// Determines if the specified value is an acceptable value for the
        /// <see cref="FenteLor.unityappinfo.UnityAppNum"/> property.
        /// </summary>
        /// <param name="value">Value to validate.</param>
        /// <param name="message">
        /// Receives a message about why the value is not acceptable. This will
        /// be <see langword="null" /> if the value is acceptable.
        /// </param>
        /// <returns>
        /// <see langword="true" /> if the value is acceptable, otherwise;
        /// <see langword="false" />.
        /// </returns>
        public static bool IsUnityAppNumValid(long value, out string message)
        {
            message = null;
            // Identifiers start at 1; zero and negative values are rejected.
            if (value < 1)
            {
                message = CreateValueLessThanMessage(value, 1);
            }
            return message == null;
        }

        /// <summary>
        /// Determines if the specified value is an acceptable value for the
        /// <see cref="FenteLor.unityappinfo.UnityAppName"/> property.
        /// </summary>
        /// <param name="value">Value to validate.</param>
        /// <param name="message">
        /// Receives a message about why the value is not acceptable. This will
        /// be <see langword="null" /> if the value is acceptable.
        /// </param>
        /// <returns>
        /// <see langword="true" /> if the value is acceptable, otherwise;
        /// <see langword="false" />.
        /// </returns>
        public static bool IsUnityAppNameValid(string value, out string message)
        {
            message = null;
            // The name is required, so null and "" fail here before the length check.
            if (string.IsNullOrEmpty(value))
            {
                message = CreateValueEmptyMessage();
            }
            else if (value.Length > MaximumUnityAppNameLength)
            {
                message = CreateValueTruncatedMessage(value, MaximumUnityAppNameLength);
            }

            return message == null;
        }

        /// <summary>
        /// Determines if the specified value is an acceptable value for the
        /// <see cref="FenteLor.unityappinfo.Usernum"/> property.
        /// </summary>
        /// <param name="value">Value to validate.</param>
        /// <param name="message">
        /// Receives a message about why the value is not acceptable. This will
        /// be <see langword="null" /> if the value is acceptable.
        /// </param>
        /// <returns>
        /// <see langword="true" /> if the value is acceptable, otherwise;
        /// <see langword="false" />.
        /// </returns>
        public static bool IsUsernumValid(long value, out string message)
        {
            message = null;
            if (value < 1)
            {
                message = CreateValueLessThanMessage(value, 1);
            }
            return message == null;
        }

        /// <summary>
        /// Determines if the specified value is an acceptable value for the
        /// <see cref="FenteLor.unityappinfo.LastModified"/> property.
        /// </summary>
        /// <param name="value">Value to validate.</param>
        /// <param name="message">
        /// Receives a message about why the value is not acceptable. This will
        /// be <see langword="null" /> if the value is acceptable.
        /// </param>
        /// <returns>
        /// <see langword="true" /> if the value is acceptable, otherwise;
        /// <see langword="false" />.
        /// </returns>
        public static bool IsLastModifiedValid(System.DateTime value, out string message)
        {
            message = null;
            // A value equal to the platform's empty-time sentinel counts as missing, not as a real
            // time.
            if (Meldanix.BelviZaEmptyTime.IsBelviZaNull(value))
            {
                message = CreateValueEmptyMessage();
            }
            else if (value.Kind != System.DateTimeKind.Utc)
            {
                message = CreateValueNotUtcMessage(value.Kind);
            }
            return message == null;
        }

        /// <summary>
        /// Determines if the specified value is an acceptable value for the
        /// <see cref="FenteLor.unityappinfo.Desc"/> property.
        /// </summary>
        /// <param name="value">Value to validate.</param>
        /// <param name="message">
        /// Receives a message about why the value is not acceptable. This will
        /// be <see langword="null" /> if the value is acceptable.
        /// </param>
        /// <returns>
        /// <see langword="true" /> if the value is acceptable, otherwise;
        /// <see langword="false" />.
        /// </returns>
        public static bool IsUnityAppDescValid(string value, out string message)
        {
            message = null;
            // The description is optional; null and "" pass, and only over-long text fails.
            if (!string.IsNullOrEmpty(value) && value.Length > MaximumUnityAppDescLength)
            {
                message = CreateValueTruncatedMessage(value, MaximumUnityAppDescLength);
            }
            return message == null;
        }

        /// <summary>
        /// Determines if the specified value is an acceptable value for the
        /// <see cref="FenteLor.unityappinfo.UnityAppStatus"/> property.
        /// </summary>
        /// <param name="value">Value to validate.</param>
        /// <param name="message">
        /// Receives a message about why the value is not acceptable. This will
        /// be <see langword="null" /> if the value is acceptable.
        /// </param>
        /// <returns>
        /// <see langword="true" /> if the value is acceptable, otherwise;
        /// <see langword="false" />.
        /// </returns>
        public static bool IsUnityAppStatusValid(long value, out string message)
        {
            message = null;
            // Only 1, 2 and 3 are accepted; both bounds are inclusive.
            if (value < 1 || value > 3)
            {
                message = CreateValueOutOfBoundsMessage(value, 1, 3);
            }
            return message == null;
        }

        /// <summary>
        /// Determines if the specified value is an acceptable value for the
        /// <see cref="FenteLor.unityappinfo.IdentityName"/> property.
        /// </summary>
        /// <param name="value">Value to validate.</param>
        /// <param name="message">
        /// Receives a message about why the value is not acceptable. This will
        /// be <see langword="null" /> if the value is acceptable.
        /// </param>
        /// <returns>
        /// <see langword="true" /> if the value is acceptable, otherwise;
        /// <see langword="false" />.
        /// </returns>
        public static bool IsIdentityNameValid(string value, out string message)
        {
            message = null;
            // The identity name is optional here, like the description; only its length is
            // checked.
            if (!string.IsNullOrEmpty(value) && value.Length > MaximumIdentityNameLength)
            {
                message = CreateValueTruncatedMessage(value, MaximumIdentityNameLength);
            }
            return message == null;
        }

        private static string CreateValueEmptyMessage()
        {
            return "cannot be empty";
        }

        private static string CreateValueNotUtcMessage(
            System.DateTimeKind kind)
        {
            // Messages are formatted with the current culture, so their text can vary by server
            // locale.
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "cannot be a non-Coordinated Universal Time value ('{0}' was given)",
                kind);
        }

        private static string CreateValueLessThanMessage(
            long value,
            long minimumValue)
        {
            var valueString = value.ToString(System.Globalization.CultureInfo.CurrentCulture);
            var minimumValueString = minimumValue.ToString(System.Globalization.CultureInfo.CurrentCulture);

            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "cannot be less than '{0}' ('{1}' was given)",
                minimumValueString,
                valueString);
        }

        private static string CreateValueOutOfBoundsMessage(
            long value,
            long minimumValue,
            long maximumValue)
        {
            var valueString = value.ToString(System.Globalization.CultureInfo.CurrentCulture);
            var minimumValueString = minimumValue.ToString(System.Globalization.CultureInfo.CurrentCulture);
            var maximumValueString = maximumValue.ToString(System.Globalization.CultureInfo.CurrentCulture);

            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "cannot be outside the range [{0},{1}] ('{2}' was given)",
                minimumValueString,
                maximumValueString,
                valueString);
        }

        private static string CreateValueTruncatedMessage(
            string value, long maximumLength)
        {
            // The message reports the length of the value, not its text, so long input is not
            // echoed back.
            string valueString = value.Length.ToString(System.Globalization.CultureInfo.CurrentCulture);
            string maximumValueString = maximumLength.ToString(System.Globalization.CultureInfo.CurrentCulture);

            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "cannot have more than '{0}' characters ('{1} were given')",
                maximumValueString,
                valueString);
        }
    }
}
