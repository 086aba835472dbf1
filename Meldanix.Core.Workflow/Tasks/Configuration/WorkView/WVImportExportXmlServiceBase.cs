namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView
{
    using System.Collections.Generic;

    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Workflow.Tasks.Services;

    /// <summary>
    ///     Provides boilerplate functionality for the various import/export services that need to update WorkView
    ///     attributes for tasks that use XML configurations.
    /// </summary>
    internal abstract class WVImportExportXmlServiceBase : ImportExportXmlServiceBase
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="WVImportExportXmlServiceBase" /> class.
        /// </summary>
        /// <param name="module">The parent configuration module.</param>
        public WVImportExportXmlServiceBase(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        ///     Gets the list of WorkView attributes from a number in Dotted String Notation.
        /// </summary>
        /// <param name="dottedAttributes">The dotted attributes string.</param>
        protected IEnumerable<ItemID> GetWVAttributesFromDottedStringNotation(string dottedAttributes)
        {
            // Delegates to the shared utility so XML-based and plain services parse dotted strings
            // the same way.
            return WVUtility.GetWVAttributesFromDottedStringNotation(dottedAttributes);
        }

        /// <summary>
        ///     Updates a dotted attribute string with new WorkView attribute IDs from the mappings.
        /// </summary>
        /// <param name="mappings">The set of mappings.</param>
        /// <param name="dottedAttributes">The dotted attributes identifier string.</param>
        protected string UpdateWVAttributeDottedNotationString(IDictionary<ImportId, long> mappings, string dottedAttributes)
        {
            // Delegates to the shared utility so import remapping matches the non-XML service
            // exactly, leaving unmapped segments in place.
            return WVUtility.UpdateWVAttributeDottedNotationString(mappings, dottedAttributes);
        }
    }
}
