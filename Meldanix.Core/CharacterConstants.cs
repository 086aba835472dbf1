namespace Meldanix.Core
{
    /// <summary>
    /// Constants for <see cref="System.Char"/> values.
    /// </summary>
    public static class CharacterConstants
    {
        /// <summary>The unicode character representing an underscore.</summary>
        public const char Underscore = '_';

        /// <summary>The unicode character representing a comma.</summary>
        public const char Comma = ',';

        /// <summary>The unicode character representing a decimal.</summary>
        public const char Decimal = '.';

        /// <summary>The unicode character representing a dash.</summary>
        public const char Dash = '-';

        /// <summary>The unicode character representing a null value.</summary>
        public const char Null = '\0';

        /// <summary>The unicode character representing a newline.</summary>
        public const char Newline = '\n';

        /// <summary>The unicode character representing a carriage return.</summary>
        public const char CarriageReturn = '\r';

        /// <summary>The unicode character representing a page feed.</summary>
        public const char Formfeed = '\f';

        /// <summary>The unicode character representing a space.</summary>
        public const char Space = ' ';

        /// <summary>The unicode character representing a tab.</summary>
        public const char Tab = '\t';

        /// <summary>The unicode character representing an end of file marker.</summary>
        public const char EOF = (char)0xffff;

        /// <summary>The unicode character sequence representing a CR-LF.</summary>
        public const string CarriageReturnNewline = "\r\n";
    }
}
