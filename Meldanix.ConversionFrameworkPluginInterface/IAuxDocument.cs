using System.Collections.Generic;

namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// A result document of a different document type than the source document.
    /// </summary>
    public interface IAuxDocument : IResultDocument
    {
        /// <summary>ID of the result document type for this document.</summary>
        long DocumentTypeID { get; }

        /// <summary>
        /// Copy keyword (index) values from the source document.
        /// This happens when or if PerformConversion returns.
        /// </summary>
        bool CopyKeywordsFromParentDocument { get; set; }

        /// <summary>
        /// Provides a value for the specified keyword type ID.
        /// Use it if you need to set the value as well as read it.
        /// Otherwise, use Keywords read-only property.
        /// </summary>
        /// <param name="keywordTypeID"></param>
        /// <param name="value"></param>
        void SetKeywordValue(long keywordTypeID, string value);

        /// <summary>
        /// Provides the list of keyword/value pairs associated with this document.
        /// </summary>
        IReadOnlyList<(long numericID, string displayName)> Keywords { get; }       
    } // interface IAuxDocument
} // namespace
