namespace Meldanix.Core.FHIR.Configuration
{
    using Meldanix.Common;
    using FenteLor;
    using Guard = Meldanix.Common.Guard;

    /// <inheritdoc />
    public sealed class Template : ITemplate
    {
        /// <summary>
        /// Each property reads straight from the backing row, so the template reflects that row
        /// exactly.
        /// </summary>
        private readonly fhirtemplate _dataObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="Template"/> class.
        /// </summary>
        /// <param name="dataObject">the backing object for this instance.</param>
        public Template(fhirtemplate dataObject)
        {
            // The data object is required because every property reads from it.
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            _dataObject = dataObject;
        }

        /// <inheritdoc />
        public long TemplateID { get => _dataObject.fhirtemplatenum; }

        /// <inheritdoc />
        public string TemplateName { get => _dataObject.fhirtemplatename; }

        /// <inheritdoc />
        public long ResourceType { get => _dataObject.fhirrestypenum; }

        /// <inheritdoc />
        public long Flags { get => _dataObject.flags; }
    }
}
