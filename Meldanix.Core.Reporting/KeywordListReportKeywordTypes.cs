using System;

namespace Meldanix.Core.Reporting
{
    /// <summary>
    /// Specifies the types of keywords that can be added to a keyword list report.
    /// </summary>
    [Flags]
    public enum KeywordListReportKeywordTypes : long
    {
        /// <summary>
        /// Specifies to include the document date keyword type.
        /// </summary>
        DocumentDate = -1
    }
}
