namespace Meldanix.ThirdPartyConversionFramework.Common
{
    /// <summary>
    /// Holds values that described the formatting of OnBase files. 
    /// </summary>
    public static class MagicNumbers
    {
        public const long ImageFileTypeNum = 2;

        public const long FirstRevision = 0;

        /// <summary>
        /// Changing a value breaks agreement with files already written using it.
        /// </summary>
        public const long UseParentDocType = -1;

        public const long PlaceholderFile = 74;
    }
}
