/*
 * Wraps a fhirresourceoperation row. It exposes the row's fields, uses FlagUtility to decode its
 * flags bitfield into booleans, and keeps a copied list of template mappings. Construction also
 * scans the supplied operation settings and takes the unique-identifier FHIRPath ID from them.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using FenteLor;

namespace Meldanix.Core.FHIR.Configuration
{
    /// <inheritdoc />
    internal sealed class ResourceOperation : IResourceOperation
    {
        private readonly fhirresourceoperation _dataObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceOperation"/> class.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        /// <param name="templateMappings">Template Mappings.</param>
        /// <param name="operationSettings">Configured operation settings.</param>
        public ResourceOperation(fhirresourceoperation dataObject, IEnumerable<ITemplateMapping> templateMappings, IEnumerable<fhiroperationsettings> operationSettings)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            Meldanix.Common.Guard.VerifyArgumentNotNull(templateMappings, nameof(templateMappings));
            Meldanix.Common.Guard.VerifyArgumentNotNull(operationSettings, nameof(operationSettings));
            _dataObject = dataObject;
            // ToList takes a snapshot, so a deferred query passed in is evaluated once here and
            // not re-run on each read of TemplateMappings.
            TemplateMappings = templateMappings.ToList();
            loadSettings(operationSettings);
        }

        /// <inheritdoc />
        public long ID => _dataObject.fhiroperationnum;

        /// <inheritdoc />
        public FHIROperationType OperationType => (FHIROperationType)_dataObject.operationtype;

        /// <inheritdoc />
        public long EndpointResourceID => _dataObject.fhirepresourcenum;

        /// <inheritdoc />
        public bool IsEnabled => FlagUtility.IsFlagSet(_dataObject.flags, FHIRResourceOperationFlags.Enabled);

        /// <inheritdoc />
        public bool ApplyClinicalDocumentLock => FlagUtility.IsFlagSet(_dataObject.flags, FHIRResourceOperationFlags.ApplyClinicalDocLock);

        /// <inheritdoc />
        public bool RequiresUniqueId => FlagUtility.IsFlagSet(_dataObject.flags, FHIRResourceOperationFlags.RequireUniqueID);

        /// <inheritdoc />
        public bool AddToDefaultLifecycle => FlagUtility.IsFlagSet(_dataObject.flags, FHIRResourceOperationFlags.DefaultWorkflowLifCycle);

        /// <inheritdoc />
        public IEnumerable<ITemplateMapping> TemplateMappings { get; }

        /// <inheritdoc />
        public long UniqueIdentifierFhirPathID { get; set; }

        private void loadSettings(IEnumerable<fhiroperationsettings> operationSettings)
        {
            foreach (fhiroperationsettings setting in operationSettings)
            {
                // Settings of any other type are ignored. If several settings of this type are
                // present, the last one wins. If there are none, UniqueIdentifierFhirPathID stays
                // 0.
                if (setting.fhiropsettingtype == (long)FHIROperationSettingsType.UniqueIdentifierFhirPath)
                {
                    // For example, "42" becomes 42. A value that cannot be converted throws, so
                    // construction fails.
                    UniqueIdentifierFhirPathID = System.Convert.ToInt64(setting.fhiropsettingvalue);
                }
            }
        }
    }
}
