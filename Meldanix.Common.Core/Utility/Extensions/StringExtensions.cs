namespace Meldanix.Common.Core.Utility.Extensions
{
    /// <summary>
    /// Extension methods for strings.
    /// </summary>
    public static class StringExtensions
    {
        public static bool IsNotNullOrEmpty(this string value)
        {
            return !string.IsNullOrEmpty(value);
        }

        // The names the configuration repository's life cycle locking (017) tests a stored password with.
        public static bool IsEmptyString(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool IsNotEmptyString(this string value)
        {
            return !string.IsNullOrEmpty(value);
        }
    }
}
