using System;
using System.Collections.Generic;
using System.Threading;
using System.Collections.Concurrent;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using TaskConfigurationBase = Meldanix.Workflow.Tasks.TaskConfigurationBase;
using Meldanix.Configuration.Repository.ConfigReport;
using MeldanixStrings = Meldanix.Localization.Strings;
using Meldanix.Configuration.Repository;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.GenerateSupportingDocument
{
    /// <summary>
    /// Settings for the generate supporting document action: which template to use, whether the
    /// result becomes the first attachment, and where to save its handle.
    /// </summary>
    public class Configuration : TaskConfigurationBase
    {
        /// <summary>
        /// Stored as the bare item ID; the item type is supplied again when the value is written.
        /// </summary>
        private long _supportingDocTypeId;
        public long SupportingDocumentTypeId
        {
            get { return _supportingDocTypeId; }
            set { SetField(ref _supportingDocTypeId, value); }
        }

        private bool _makeFirstAttachment;
        public bool MakeFirstAttachment
        {
            get { return _makeFirstAttachment; }
            set { SetField(ref _makeFirstAttachment, value); }
        }

        /// <summary>
        /// Off by default; while it stays false the handle property is neither read nor written.
        /// </summary>
        private bool _saveDocHandleToProperty = false;
        public bool SaveDocHandleToProperty
        {
            get { return _saveDocHandleToProperty; }
            set { SetField(ref _saveDocHandleToProperty, value); }
        }

        private string _supportingDocHandleProp;
        public string SupportingDocHandleProp
        {
            get { return _supportingDocHandleProp; }
            set { SetField(ref _supportingDocHandleProp, value); }
        }


        /// <summary>
        /// Each key is optional, so a missing key leaves the current field value in place.
        /// </summary>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader), null);

            IItemID supportingDocTypeItem;
            if (reader.TryGetValue("SupportingDocumentTypeId", out supportingDocTypeItem))
            {
                this.SupportingDocumentTypeId = supportingDocTypeItem.ID;
            }

            bool makeFirstAttachment;
            if (reader.TryGetValue("MakeFirstAttachment", out makeFirstAttachment))
            {
                this.MakeFirstAttachment = makeFirstAttachment;
            }

            bool saveDocHandle;
            if (reader.TryGetValue("SaveDocHandleToProperty", out saveDocHandle))
            {
                this.SaveDocHandleToProperty = saveDocHandle;
            }

            string supportingDocHandle;
            // Read only after SaveDocHandleToProperty has been loaded, because the handle property
            // is ignored unless that flag is set.
            if (this.SaveDocHandleToProperty && reader.TryGetValue("SupportingDocHandleProp", out supportingDocHandle))
            {
                this.SupportingDocHandleProp = supportingDocHandle;
            }
        }

        /// <summary>
        /// Write the task type configuration.
        /// </summary>
        /// <param name="ctx">The task type configuration serialization context.</param>
        /// <param name="writer">The configuration writer.</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer), null);
            // Written with the case attachment template item type, so it is read back as an item
            // ID of that type.
            writer.Set("SupportingDocumentTypeId", (IDType)ItemTypes.AgendaManagerCaseAttachmentTypeTemplate, this.SupportingDocumentTypeId);
            writer.Set("MakeFirstAttachment", this.MakeFirstAttachment);
            writer.Set("SaveDocHandleToProperty", SaveDocHandleToProperty);

            // With the flag off the property name is left out, matching how it is read back.
            if (this.SaveDocHandleToProperty)
            {
                writer.Set("SupportingDocHandleProp", SupportingDocHandleProp);
            }
        }
    }

    /// <summary>
    /// The ConfigurationReportService class for the GenerateSupportingDocument Action.
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the ConfigurationReportService.
        /// </summary>
        /// <param name="module">The task type module</param>
        /// <param name="taskTypeService">The task type service</param>
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary> 
        /// Determines the user-readable configuration report settings for the task based on the task configuration.
        /// </summary> 
        /// <param name="args">The configuration arguments.</param>
        /// <returns>A list of user-readable configuration report settings for the task.</returns> 
        public override async System.Threading.Tasks.Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            // Only settings present in the configuration are reported, so a partial configuration
            // yields a shorter list.
            List<ConfigReportSetting> resultList = new List<ConfigReportSetting>();

            Repository repo = (Repository)args.Repository;

            IItemID supportingDocTypeItem;
            if (args.Configuration.TryGetValue("SupportingDocumentTypeId", out supportingDocTypeItem))
            {
                // Lookup runs before the None check, so it runs even when no template is chosen;
                // for None the name is never requested and an empty value is shown.
                SupportingDocumentType supportingDocType = await SupportingDocumentType.GetSupportingDocumentTypeFromIdAsync(repo, supportingDocTypeItem, CancellationToken.None);
                resultList.Add(new ConfigReportSettingNameValuePair(MeldanixStrings.GetString("STR_AM_SUPPORTINGDOCTYPE_PROP"),
                    supportingDocTypeItem == ItemID.None
                        ? string.Empty
                        : await supportingDocType.GetNameAsync()));
            }

            bool makeFirstAttachment;
            if (args.Configuration.TryGetValue("MakeFirstAttachment", out makeFirstAttachment))
            {
                resultList.Add(new ConfigReportSettingCheckBox(MeldanixStrings.GetString("STR_AM_GENSUPPORTDOC_FIRSTATTACHMENT"),
                    makeFirstAttachment));
            }

            bool saveDocHandle;
            if (args.Configuration.TryGetValue("SaveDocHandleToProperty", out saveDocHandle))
            {
                resultList.Add(new ConfigReportSettingCheckBox(MeldanixStrings.GetString("STR_AM_GENSUPPORTINGDOC_SAVE_HANDLETOPROP"),
                    saveDocHandle));

                string propName;
                // The property name is listed only when saving the handle is turned on.
                if (saveDocHandle && args.Configuration.TryGetValue("SupportingDocHandleProp", out propName))
                {
                    resultList.Add(new ConfigReportSettingNameValuePair(MeldanixStrings.GetString("STR_AM_GENSUPPORTINGDOC_HANDLE_PROP"),
                        propName));
                }
            }

            return resultList;
        }

    }

    /// <summary>
    /// ConfigurationService class for the GenerateSupportingDocument action.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        /// <summary>
        /// Initializes a new instance of the ConfigurationService
        /// </summary>
        /// <param name="module">The task type module</param>
        /// <param name="taskTypeService">The task type service</param>
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Gets a value indicating whether this task supports configuring a property bag
        /// </summary>
        public override bool SupportsPropertyBags
        {
            get
            {
                // True so this action's configuration can include a property bag.
                return true;
            }
        }

        /// <summary>
        /// Set the default configuration values for a task
        /// </summary>
        /// <param name="args">The configuration arguments</param>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // A new task starts with no template, which validation then reports as an error until
            // one is chosen.
            args.Configuration.Set("SupportingDocumentTypeId", (IItemID)ItemID.None);
            args.Configuration.Set("MakeFirstAttachment", false);
            args.Configuration.Set("SaveDocHandleToProperty", false);
            // Empty, not null, so the dependency service reports no property until a name is
            // entered.
            args.Configuration.Set("SupportingDocHandleProp", string.Empty);
        }
    }

    /// <summary>
    /// DependencyService class for the GenerateSupportingDocument action.
    /// </summary>
    internal class DependencyService : DependencyServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the DependencyService
        /// </summary>
        /// <param name="module">The task type module</param>
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Get the property names set by a block
        /// </summary>
        /// <param name="configuration">The configuration</param>
        /// <returns>Property names</returns>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            string propName;
            // Reports the name whenever it is non-empty, without checking SaveDocHandleToProperty.
            if (configuration.TryGetValue("SupportingDocHandleProp", out propName) && propName != string.Empty)
            {
                yield return propName;
            }
        }
    }

    /// <summary>
    /// LicenseService for the GenerateSupportingDocument action.
    /// </summary>
    internal class LicenseService : LicenseServiceBase
    {
        /// <summary>
        /// Product number this action is licensed against, used for both system and session checks.
        /// </summary>
        private const ProductType LicensedProductType = (ProductType)331;

        /// <summary>
        /// Initializes a new instance of the LicenseService
        /// </summary>
        /// <param name="module">The task type module</param>
        public LicenseService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Gets whether the OnBase system is licensed for the task.
        /// </summary>
        /// <param name="licenseService">The license service.</param>
        /// <returns>true if the system is licensed for the task; false otherwise.</returns>
        public override bool IsLicensed(ILicenseService licenseService)
        {
            return licenseService.IsProductLicensed(LicensedProductType);
        }

        /// <summary>
        /// Gets whether the session is licensed for the task.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="licenseService">The license service.</param>
        /// <returns>true if the system is licensed for the task; false otherwise.</returns>        
        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService)
        {
            return licenseService.IsSessionLicensedForProduct(session, LicensedProductType);
        }
    }

    /// <summary>
    /// Service for the Generate Supporting Document Actions.
    /// </summary>
    [TaskTypeAgendaManagerCategory]
    [SupportsWorkItemContentType(WorkItemType.WorkItem, (long)ItemTypes.AgendaManagerCaseTypeTemplate)]
    internal class Service : ServiceBase
    {
        public const string ACTION_TYPE_ID = "698FD78A-FC88-41E1-8E99-83792626A871";

        /// <summary>
        /// Built on ServiceBase rather than a shared entity service, so it supplies its own report,
        /// configuration, dependency, license and validation services below.
        /// </summary>
        public Service(ConfigurationModule module)
            : base(module: module, id: ACTION_TYPE_ID, name: Meldanix.Localization.Strings.GetString("STR_AM_WFACTION_GENERATESUPPORTINGDOCUMENT"), taskType: TaskType.Action)
        {
        }

        public override long HelpTopicID
        {
            get
            {
                return 10125;
            }
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(this.Module, this);
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(this.Module, this);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(this.Module);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(this.Module);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(this.Module);
        }
    }

    /// <summary>
    /// Validation service for the GenerateSupportingDocument action.
    /// </summary>
    internal class ValidationService : ValidationServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the ValidationService class.
        /// </summary>
        /// <param name="module">The module.</param>
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
            // Intentionally left empty
        }

        /// <summary>
        /// Validates the task settings from the specified configuration.
        /// </summary>
        /// <param name="args">The validation arguments.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>
        /// The validation result.
        /// </returns>
        public override System.Threading.Tasks.Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            // Validation completes synchronously; the result is wrapped in a finished task at the
            // end.
            IValidationResult validationResult = Create<IValidationResult>();
            IItemID supportingDocTypeItem;

            // A missing template key and a template of None give the same error, so a task cannot
            // pass without a real template.
            if (args.Configuration.TryGetValue("SupportingDocumentTypeId", out supportingDocTypeItem))
            {
                if (supportingDocTypeItem == ItemID.None)
                {
                    validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue,
                        MeldanixStrings.GetString("STR_AM_NO_SUPPORTINGDOC_TEMPLATE_CONFIGURED"),
                        ValidationIssueSeverity.Error,
                        "SupportingDocumentTypeId");
                }
            }
            else
            {
                validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue,
                        MeldanixStrings.GetString("STR_AM_NO_SUPPORTINGDOC_TEMPLATE_CONFIGURED"),
                        ValidationIssueSeverity.Error,
                        "SupportingDocumentTypeId");
            }

            // A missing flag counts as false, so the handle property check is skipped.
            bool saveDocHandleToProperty = false;
            args.Configuration.TryGetValue("SaveDocHandleToProperty", out saveDocHandleToProperty);

            if (saveDocHandleToProperty)
            {
                string propName = null;
                args.Configuration.TryGetValue("SupportingDocHandleProp", out propName);

                // Null and empty names both count as not configured.
                if (StringUtils.IsNullOrEmpty(propName))
                {
                    validationResult.AddIssue(new PropertyNotConfiguredIssue("SupportingDocHandleProp"));
                }
            }

            return System.Threading.Tasks.Task.FromResult(validationResult);
        }
    }
}
