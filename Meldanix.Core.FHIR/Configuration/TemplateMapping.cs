namespace Meldanix.Core.FHIR.Configuration
{
    using Meldanix.Common;
    using FenteLor;
    using Guard = Meldanix.Common.Guard;

    /// <inheritdoc />
    internal sealed class TemplateMapping : ITemplateMapping
    {
        private readonly fhirtemplatemapping _dataObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateMapping"/> class.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        /// <param name="fhirPath">The mapping's FHIRPath.</param>
        /// <param name="keywordTypeName">The mapping's keyword type name.</param>
        public TemplateMapping(fhirtemplatemapping dataObject, string fhirPath, string keywordTypeName)
        {
            // Only the data object is required; the FHIRPath and keyword type name may be null.
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            _dataObject = dataObject;
            // The path text and keyword name come in already resolved, so this class does no
            // lookups of its own.
            FHIRPath = fhirPath;
            KeywordTypeName = keywordTypeName;
        }

        /// <inheritdoc />
        public long ID { get => _dataObject.fhirmappingnum; }

        /// <inheritdoc />
        public long TemplateID { get => _dataObject.fhirtemplatenum; }

        /// <inheritdoc />
        public string MappingName { get => _dataObject.fhirmappingname; }

        /// <inheritdoc />
        public long KeywordTypeID { get => _dataObject.keytypenum; }

        /// <inheritdoc />
        public string FHIRPath { get; }

        /// <inheritdoc />
        public string KeywordTypeName { get; }

        /// <inheritdoc />
        public long TranslationTableID { get => _dataObject.translationtablenum; }
    }
}
