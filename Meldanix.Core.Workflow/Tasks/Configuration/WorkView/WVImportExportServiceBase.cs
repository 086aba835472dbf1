namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView
{
    using System.Collections.Generic;
    using System.Linq;

    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Workflow.Tasks.Services;
    using Meldanix.Workflow.Tasks;

    /// <summary>
    ///     Provides boilerplate functionality for the various import/export services that need to update WorkView
    ///     attributes for tasks.
    /// </summary>
    internal abstract class WVImportExportServiceBase : ImportExportServiceBase
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="WVImportExportServiceBase" /> class.
        /// </summary>
        /// <param name="module">The parent configuration module.</param>
        public WVImportExportServiceBase(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        ///     Gets the list of WorkView attributes from a number in Dotted String Notation.
        /// </summary>
        /// <param name="dottedAttributes">The dotted attributes string.</param>
        protected IEnumerable<ItemID> GetWVAttributesFromDottedStringNotation(string dottedAttributes)
        {
            // Only segments that parse as a long become attribute IDs, so "101.202" yields two IDs
            // while "Name.202" yields only 202; null or whitespace yields nothing.
            return WVUtility.GetWVAttributesFromDottedStringNotation(dottedAttributes);
        }

        /// <summary>
        ///     Updates a dotted attribute string with new WorkView attribute IDs from the mappings.
        /// </summary>
        /// <param name="mappings">The set of mappings.</param>
        /// <param name="dottedAttributes">The dotted attributes identifier string.</param>
        protected string UpdateWVAttributeDottedNotationString(IDictionary<ImportId, long> mappings, string dottedAttributes)
        {
            // Segments without a mapping, or that are not numeric, are kept as they were, so the
            // dot structure and segment count never change.
            return WVUtility.UpdateWVAttributeDottedNotationString(mappings, dottedAttributes);
        }

        /// <summary>
        ///     Gets the list of WorkView attributes from a WVAttributeID property in DataAddress configuration.
        /// </summary>
        /// <param name="configuration">The task configuration.</param>
        protected IEnumerable<ItemID> GetWVAttributesFromDataAddressProperty(ITaskConfiguration configuration)
        {
            // The property is read as a dotted string, so a plain attribute ID is handled as a
            // one-segment string.
            return GetWVAttributesFromNamedProperty(configuration, "DataAddress");
        }

        /// <summary>
        ///     Gets a collection of WorkView Attribute IDs from a configuration property.
        /// </summary>
        /// <remarks>
        ///     This method will return an empty result if the configuration value cannot be parsed
        ///     as a valid WorkView Attribute ID. (e.g. string type, or dotted string reference).
        /// </remarks>
        /// <param name="configuration">The task configuration.</param>
        /// <param name="propertyName">The name of the property.</param>
        protected IEnumerable<ItemID> GetWVAttributesFromNamedProperty(
            ITaskConfiguration configuration,
            string propertyName)
        {
            string property;
            // A missing property gives an empty sequence rather than an error, so tasks without
            // the property contribute no dependencies.
            if (configuration.TryGetValue(propertyName, out property))
            {
                // A value with no numeric segments also gives an empty sequence, because
                // non-numeric segments are skipped.
                return GetWVAttributesFromDottedStringNotation(property);
            }

            return Enumerable.Empty<ItemID>();
        }

        /// <summary>
        ///     Updates a configuration property with new WorkView attribute IDs from the mappings.
        /// </summary>
        /// <param name="mappings">The set of mappings.</param>
        /// <param name="configuration">The configuration.</param>
        /// <param name="updatedConfiguration">The updated configuration.</param>
        protected void UpdateWVAttributesFromDataAddressProperty(
            IDictionary<ImportId, long> mappings,
            ITaskConfiguration configuration,
            ITaskConfiguration updatedConfiguration)
        {
            UpdateWVAttributesFromNamedProperty(
                                                mappings,
                                                configuration,
                                                updatedConfiguration,
                                                "DataAddress");
        }

        /// <summary>
        ///     Updates a configuration property with new WorkView attribute IDs from the mappings.
        /// </summary>
        /// <param name="mappings">The mappings.</param>
        /// <param name="configuration">The configuration.</param>
        /// <param name="updatedConfiguration">The updated configuration.</param>
        /// <param name="propertyName">Name of the property.</param>
        protected void UpdateWVAttributesFromNamedProperty(
            IDictionary<ImportId, long> mappings,
            ITaskConfiguration configuration,
            ITaskConfiguration updatedConfiguration,
            string propertyName)
        {
            string currentPropertyValue;
            // When the source has no such property, the updated configuration is left untouched
            // instead of receiving an empty value.
            if (configuration.TryGetValue(propertyName, out currentPropertyValue))
            {
                string updatedPropertyValue = UpdateWVAttributeDottedNotationString(
                                                                                    mappings,
                                                                                    currentPropertyValue);
                // An empty or whitespace value is written back as an empty string, because the
                // dotted-string update returns string.Empty for such input.
                updatedConfiguration.Set(propertyName, updatedPropertyValue);
            }
        }
    }
}
