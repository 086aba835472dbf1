/*
 * Fills in the defaults for a newly configured instance of this action. The base defaults are
 * applied first, and then nineteen request field keys are set to ItemID.None, which marks each
 * field as having no keyword mapped yet. Request ID is not among the keys set here.
 * ValidationService treats both a missing key and ItemID.None as unconfigured, so these defaults
 * alone produce a facility error until a facility ID or name is mapped.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ReleaseOfInformation.Actions.CreateROIRequest;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ReleaseOfInformation.Actions.CreateROIRequest
{
    /// <summary>
    /// A service for creating a Configuration User Interface for a task type based on the task type.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        /// <summary>
        /// Creates a new instance of the ConfigurationService
        /// </summary>
        /// <param name="module">The web module owning the configuration service</param>
        /// <param name="taskTypeService">The well known task type service</param>
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
          : base(module, taskTypeService)
        {
        }

        /// <inheritdoc />
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // The base defaults are applied before the keyword entries below, so those entries are
            // set on top of whatever the base has already written.
            base.SetDefaultConfiguration(args);
            // Facility ID and Facility Name both start unmapped, and ValidationService raises its
            // facility error only while both remain ItemID.None, so mapping either one is enough
            // to pass.
            args.Configuration.Set(ReleaseOfInformationConstants.FACILITY_ID_PROPERTY_NAME_KEY, ItemID.None);
            args.Configuration.Set(ReleaseOfInformationConstants.FACILITY_NAME_PROPERTY_NAME_KEY, ItemID.None);
            args.Configuration.Set(ReleaseOfInformationConstants.PATIENT_NAME_PROPERTY_NAME_KEY, ItemID.None);
            args.Configuration.Set(ReleaseOfInformationConstants.PATIENT_FIRST_NAME_PROPERTY_NAME_KEY, ItemID.None);
            args.Configuration.Set(ReleaseOfInformationConstants.PATIENT_LAST_NAME_PROPERTY_NAME_KEY, ItemID.None);
            args.Configuration.Set(ReleaseOfInformationConstants.PATIENT_ID_PROPERTY_NAME_KEY, ItemID.None);
            args.Configuration.Set(ReleaseOfInformationConstants.PATIENT_DOB_PROPERTY_NAME_KEY, ItemID.None);
            args.Configuration.Set(ReleaseOfInformationConstants.REQUEST_REASON_PROPERTY_NAME_KEY, ItemID.None);
            args.Configuration.Set(ReleaseOfInformationConstants.REQUESTER_NAME_PROPERTY_NAME_KEY, ItemID.None);
            args.Configuration.Set(ReleaseOfInformationConstants.REQUESTER_PHONE_PROPERTY_NAME_KEY, ItemID.None);
            args.Configuration.Set(ReleaseOfInformationConstants.REQUESTER_SHIPPING1_PROPERTY_NAME_KEY, ItemID.None);
            args.Configuration.Set(ReleaseOfInformationConstants.REQUESTER_SHIPPING2_PROPERTY_NAME_KEY, ItemID.None);
            args.Configuration.Set(ReleaseOfInformationConstants.REQUESTER_SHIPPING_CITY_PROPERTY_NAME_KEY, ItemID.None);
            args.Configuration.Set(ReleaseOfInformationConstants.REQUESTER_SHIPPING_STATE_PROPERTY_NAME_KEY, ItemID.None);
            args.Configuration.Set(ReleaseOfInformationConstants.REQUESTER_SHIPPING_ZIP_PROPERTY_NAME_KEY, ItemID.None);
            args.Configuration.Set(ReleaseOfInformationConstants.REQUESTER_SHIPPING_COUNTRY_PROPERTY_NAME_KEY, ItemID.None);
            // The date keys default to no keyword like the rest; ValidationService never checks
            // any patient, requester, shipping or date key.
            args.Configuration.Set(ReleaseOfInformationConstants.REQUEST_DUE_DATE_PROPERTY_NAME_KEY, ItemID.None);
            args.Configuration.Set(ReleaseOfInformationConstants.START_DATE_PROPERTY_NAME_KEY, ItemID.None);
            args.Configuration.Set(ReleaseOfInformationConstants.END_DATE_PROPERTY_NAME_KEY, ItemID.None);

        }
    }
}
