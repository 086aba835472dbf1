/*
 * Declares the display biometric scanner action type together with the services that configure,
 * validate, report on, track dependencies of and license it. Service registers the action under a
 * fixed type ID and localized name, and each of its Get...Service overrides builds a new helper
 * bound to the same ConfigurationModule. All helpers work on one set of configuration keys: two
 * property names (BioScanLocationPropertyName, BioScanDataPropertyName), a scanner type and a scan
 * location stored as long, and the BioCanUserChangeLocation flag. SetDefaultConfiguration writes
 * every key, ValidationService checks them against the BiometricScanLocations table, and the
 * report and dependency services emit entries only for values that are present and resolvable.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.BiometricScanning.Actions.DisplayBiometricScanner;
using Meldanix.Common.Core.Workflow.Tasks;



namespace Meldanix.Core.Workflow.Tasks.Configuration.BiometricScanning.Actions.DisplayBiometricScanner
{
    /// <summary>
    /// The DisplayBiometricScanner action configuration. This is passed into the action's run method.
    /// </summary>
    public class Configuration : GenericTaskConfigurationBase
    {
        public Configuration()
            : base()
        {
        }
    }

    /// <summary>
    /// Places the action in the biometric scanning category, allows it on every work item type, and
    /// ties it to the DisplayBiometricScanner suspended task type, the same value
    /// GetSuspendedTaskTypesImplAsync returns below.
    /// </summary>
    [TaskTypeBiometricScanningCategory]
    [SupportsWorkItemContentType(WorkItemType.All)]
    [SuspendedTaskType(SuspendedTaskType.DisplayBiometricScanner)]
    internal class Service : ServiceBase
    {
        public const string ActionTypeID = "6725B695-467E-4871-95D3-BFE5906F6A8D";
        /// <summary>
        /// A static field rather than a const because the name comes from Strings.GetString; the
        /// initializer runs once when the type is initialized, and that value is then shared by
        /// every Service instance.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_RC_WFACTION_BIO_DISPLAYBIOMETRICSCANNER");
        public override long HelpTopicID => 1143L;

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {

        }

        /// <summary>
        /// Each factory override returns a new helper; the configuration and report services also
        /// receive this Service as their ITaskTypeService, while the others get only the module.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService() =>
            new ConfigurationService(Module, this);

        protected override ITaskTypeValidationService GetValidationService()
            => new ValidationService(Module);

        protected override ITaskTypeDependencyService GetDependencyService()
            => new DependencyService(Module);

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
            => new ConfigurationReportService(Module, this);

        protected override ITaskTypeLicenseService GetLicenseService() => new LicenseService(Module);
    }

    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Collects every problem instead of stopping at the first, and completes synchronously
        /// through Task.FromResult. Property names must be present and not blank, the scanner type
        /// must be present and non-zero, and the location must be present and listed for that
        /// scanner type in BiometricScanLocations.LocationNamesForIDs. At most one BioScanLocation
        /// issue is added per call.
        /// </summary>
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var issues = Create<IValidationResult>();

            // ensure property name configuration is valid
            string bioScanLocationPropertyName;
            if (!args.Configuration.TryGetValue("BioScanLocationPropertyName", out bioScanLocationPropertyName) || string.IsNullOrWhiteSpace(bioScanLocationPropertyName))
            {
                issues.AddIssue(new PropertyNotConfiguredIssue("BioScanLocationPropertyName"));
            }

            string bioScanDataPropertyName;
            if (!args.Configuration.TryGetValue("BioScanDataPropertyName", out bioScanDataPropertyName) || string.IsNullOrWhiteSpace(bioScanDataPropertyName))
            {
                issues.AddIssue(new PropertyNotConfiguredIssue("BioScanDataPropertyName"));
            }

            // const value configuration must at a minimum be set

            // ensure scanner type is set
            long bioScannerType;
            // A missing key counts the same as zero, and the long is cast to int before the test.
            // With no usable scanner type the location cannot be checked against a table, so it is
            // reported as unconfigured as well.
            if (!args.Configuration.TryGetValue("BioScannerType", out bioScannerType) || (int)bioScannerType == 0)
            {
                issues.AddIssue(new ConstValueNotConfiguredIssue("BioScannerType"));
                issues.AddIssue(new ConstValueNotConfiguredIssue("BioScanLocation"));
            }
            else
            {
                // ensure scanner type is a valid scanner type
                long bioScanLocation;
                if (!args.Configuration.TryGetValue("BioScanLocation", out bioScanLocation))
                {
                    issues.AddIssue(new ConstValueNotConfiguredIssue("BioScanLocation"));
                }
                else
                {
                    // Check if the selected scanner has locations listed in BiometricScanLocations
                    Dictionary<AllBiometricScanLocations, string> scanLocationNamesForScanLocationIds;
                    // The scanner type is cast to AllBiometricScannerTypes to find its table of
                    // valid locations; a type without an entry makes any location invalid.
                    if (!BiometricScanLocations.LocationNamesForIDs.TryGetValue((AllBiometricScannerTypes)bioScannerType, out scanLocationNamesForScanLocationIds))
                    {
                        issues.AddIssue(new ConstValueNotConfiguredIssue("BioScanLocation"));
                    }
                    else
                    {
                        // Check selected scanner location is valid for the selected scanner
                        if (!scanLocationNamesForScanLocationIds.ContainsKey((AllBiometricScanLocations)bioScanLocation))
                        {
                            // Example: with the defaults (type 1, location 0), this issue is
                            // raised when the table for type 1 has no key 0.
                            issues.AddIssue(new ConstValueNotConfiguredIssue("BioScanLocation"));
                        }
                    }
                }
            }

            return Task.FromResult(issues);
        }

        /// <summary>
        /// Returns the same suspended task type whatever the configuration holds, matching the
        /// SuspendedTaskType attribute on Service.
        /// </summary>
        public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
        {
            return Task.FromResult(SuspendedTaskType.DisplayBiometricScanner.AsEnumerable());
        }

    }

    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        /// <summary>
        /// Writes every key the other services read, using the same types they read them back as:
        /// strings for the property names, long for scanner type and location, bool for the flag.
        /// </summary>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Empty property names mean a freshly defaulted configuration fails validation with
            // two PropertyNotConfiguredIssue entries until both names are filled in.
            args.Configuration.Set("BioScanLocationPropertyName", string.Empty);
            args.Configuration.Set("BioScanDataPropertyName", string.Empty);
            args.Configuration.Set("BioScanLocation", (long)0);
            // Scanner type 1 passes the non-zero check in ValidateAsync, while location 0 still
            // has to be found in that type's location table.
            args.Configuration.Set("BioScannerType", (long)1);
            args.Configuration.Set("BioCanUserChangeLocation", false);
        }
    }

    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Because this is an iterator method, nothing here runs, the argument check included,
        /// until the caller starts enumerating. Each setting is yielded only when its key is
        /// present; the scanner type and location also need a display name to be found, so the
        /// report holds anywhere from zero to five entries.
        /// </summary>
        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Scanner Type
            long scannerTypeID;
            if (args.Configuration.TryGetValue("BioScannerType", out scannerTypeID))
            {
                string scannerTypeName;
                if (BiometricScannerTypes.ScannerTypeNamesForIDs.TryGetValue((AllBiometricScannerTypes)scannerTypeID,
                    out scannerTypeName))
                {
                    yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_BIO_SCANNER_TYPE"), scannerTypeName);
                }
            }

            // Scanner Location
            long scanLocationID;
            if (args.Configuration.TryGetValue("BioScanLocation", out scanLocationID))
            {
                Dictionary<AllBiometricScanLocations, string> scanLocationNamesForScanLocationIds;
                string scanLocationName;
                // Looks up the location table with the scanner type read above, so the location
                // name depends on both keys.
                if (BiometricScanLocations.LocationNamesForIDs.TryGetValue((AllBiometricScannerTypes)scannerTypeID, out scanLocationNamesForScanLocationIds))
                {
                    if (scanLocationNamesForScanLocationIds.TryGetValue((AllBiometricScanLocations)scanLocationID, out scanLocationName))
                    {
                        yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_BIO_LOCATION"), scanLocationName);
                    }
                }
            }

            // Location Property Name
            string bioScanLocationPropertyName;
            if (args.Configuration.TryGetValue("BioScanLocationPropertyName", out bioScanLocationPropertyName) && string.IsNullOrWhiteSpace(bioScanLocationPropertyName) == false)
            {
                yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_BIO_LOCATION_PROPERTY_NAME"), bioScanLocationPropertyName);
            }

            // Data Property Name
            string bioScanDataPropertyName;
            if (args.Configuration.TryGetValue("BioScanDataPropertyName", out bioScanDataPropertyName) && string.IsNullOrWhiteSpace(bioScanDataPropertyName) == false)
            {
                yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_BIO_DATA_PROPERTY_NAME"), bioScanDataPropertyName);
            }

            // Can user change scan station
            bool canUserChangeLocation;
            // The checkbox is reported whether the flag is true or false, as long as the key
            // exists.
            if (args.Configuration.TryGetValue("BioCanUserChangeLocation", out canUserChangeLocation))
            {
                yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_BIO_CAN_USER_CHANGE_LOCATION"), canUserChangeLocation);
            }
        }
    }

    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Yields the names of the properties this action uses and skips missing or blank ones by
        /// the same test ValidateAsync applies, so an unconfigured name adds no dependency. As an
        /// iterator it reads the configuration only once enumeration begins.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            string bioScanLocationPropertyName;
            if (configuration.TryGetValue("BioScanLocationPropertyName",
                out bioScanLocationPropertyName) && !string.IsNullOrWhiteSpace(bioScanLocationPropertyName))
            {
                yield return bioScanLocationPropertyName;
            }

            string bioScanDataPropertyName;
            if (configuration.TryGetValue("BioScanDataPropertyName",
                out bioScanDataPropertyName) && !string.IsNullOrWhiteSpace(bioScanDataPropertyName))
            {
                yield return bioScanDataPropertyName;
            }
        }
    }

    internal class LicenseService : LicenseServiceBase
    {
        /// <summary>
        /// Product type code used for both license checks, cast to ProductType at each use.
        /// </summary>
        private const long BiometricsProductType = 715;

        public LicenseService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// IsLicensed asks about the product as a whole, while IsSessionLicensed asks whether the
        /// given session holds it; both use the same product code.
        /// </summary>
        public override bool IsLicensed(ILicenseService licenseService) =>
            licenseService.IsProductLicensed((ProductType)BiometricsProductType);

        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService) =>
            licenseService.IsSessionLicensedForProduct(session,
                (ProductType)BiometricsProductType);
    }
}
