using System.Collections.Generic;

namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Details of the source document that was stored or imported.
    /// </summary>
    public interface IDocumentToConvert : IDocumentToConvertBase
    {
        /// <summary>
        /// Returns the first keyword value of the specified keyword type.
        /// </summary>
        /// <param name="keywordTypeID">The found keyword's value, or null if not found.</param>
        /// <returns></returns>
        string GetKeywordValueOfType(long keywordTypeID);

        /// <summary>
        /// Returns all keyword values of the specified keyword type.
        /// </summary>
        /// <param name="keywordTypeID"></param>
        /// <returns>
        /// A list containing 0 (none found) or more keyword values.
        /// </returns>
        IReadOnlyList<string> GetKeywordValuesOfType(long keywordTypeID);

        /// <summary>
        /// Gets the readonly list of notes associated with the source document.
        /// </summary>
        IReadOnlyList<INoteData> Notes { get; }
    } // interface IDocumentToConvert
} // namespace
