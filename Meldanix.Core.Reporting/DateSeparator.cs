namespace Meldanix.Core.Reporting
{
    /// <summary>
    /// Specifies the date separator character to use when converting
    /// a date to a string or formatting it.
    /// </summary>
    public enum DateSeparator
    {
        /// <summary>
        /// Specifies to use the forward-slash (/) as the date separator in a date string.
        /// </summary>
        Slash = 0,

        /// <summary>
        /// Specifies to use the dash (-) as the date separator in a date string.
        /// </summary>
        Dash = 1,
        
        /// <summary>
        /// Specifies to use the Windows Culture's character (DateTimeFormatInfo.DateSeparator)
        /// as the date separator in a date string.
        /// </summary>
        Locale = 2
    }
}
