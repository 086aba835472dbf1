using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using TaskConfigurationBase = Meldanix.Common.Core.Workflow.Tasks.TaskConfigurationBase;
using Meldanix.Workflow.Tasks.Actions.CreateEFormChildWorkItems;
using System.Collections.Generic;
using TaskConfiguration = Meldanix.Workflow.Tasks.Actions.CreateEFormChildWorkItems.TaskConfiguration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateEFormChildWorkItems
{
    /// <summary>
    /// The task configuration corresponding to the Create eForm Child Work Item task type.
    /// </summary>
    /// <seealso cref="Meldanix.Common.Core.Workflow.Tasks.TaskConfigurationBase" />
    public class CreateEFormChildWorkItemsConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// The Keyword Record Type identifier property.
        /// </summary>
        public static readonly TaskConfigurationProperty KeywordRecordTypeIDProperty = TaskConfigurationProperty.Register("KeywordRecordTypeID", "KWRTypeID", typeof(ItemID), typeof(CreateEFormChildWorkItemsConfiguration), null);

        /// <summary>
        /// The EForm Document Type identifier property.
        /// </summary>
        public static readonly TaskConfigurationProperty EFormDocumentTypeIDProperty = TaskConfigurationProperty.Register(
            "EFormDocumentTypeID",
            "EFormDocumentTypeID",
            typeof(ItemID),
            typeof(CreateEFormChildWorkItemsConfiguration),
            null,
            new TaskConfigurationPropertySettings
            {
                ChangedCallback = (config, property, oldVal, newVal) =>
                {
                    // Changing the eForm document type clears the keyword type and the selected
                    // inherit keyword types, because they were chosen against the previous
                    // document type and may not apply to the new one.
                    var cfg = (CreateEFormChildWorkItemsConfiguration)config;
                    cfg.KeywordTypeID = ItemID.None;
                    // An empty array, not null, is stored so readers of the selection get no items
                    // without a null check.
                    cfg.InheritSelectedKeywordTypes = new ItemID[0];
                },
            });

        /// <summary>
        /// The keyword type identifier property.
        /// </summary>
        public static readonly TaskConfigurationProperty KeywordTypeIDProperty = TaskConfigurationProperty.Register("KeywordTypeID", "KWTypeID", typeof(ItemID), typeof(CreateEFormChildWorkItemsConfiguration), null);

        /// <summary>
        /// The keyword value text property.
        /// </summary>
        public static readonly TaskConfigurationProperty KeywordValueNormalizedTextProperty = TaskConfigurationProperty.Register("KeywordValueNormalizedText", "KWValue", typeof(string), typeof(CreateEFormChildWorkItemsConfiguration), string.Empty);

        /// <summary>
        /// The inherit keywords property.
        /// </summary>
        public static readonly TaskConfigurationProperty InheritKeywordsProperty = TaskConfigurationProperty.Register("InheritKeywords", typeof(bool), typeof(CreateEFormChildWorkItemsConfiguration), false);

        /// <summary>
        /// The selected document type keywords to inherit property.
        /// </summary>
        public static readonly TaskConfigurationProperty InheritKeywordsTypeProperty = TaskConfigurationProperty.Register("InheritKeywordsType", typeof(TaskConfiguration.InheritKeywordsTypeEnum), 
            typeof(CreateEFormChildWorkItemsConfiguration), TaskConfiguration.InheritKeywordsTypeEnum.Everything);

        /// <summary>
        /// The selected document type keywords to inherit property.
        /// </summary>
        public static readonly TaskConfigurationProperty InheritSelectedKeywordTypesProperty = TaskConfigurationProperty.Register("InheritSelectedKeywordTypes", typeof(ItemID[]), typeof(CreateEFormChildWorkItemsConfiguration), null);

        /// <summary>
        /// The fill document handle keywords property.
        /// </summary>
        public static readonly TaskConfigurationProperty FillDocumentHandleKeywordsProperty = TaskConfigurationProperty.Register("FillDocumentHandleKeywords", "FillDocHandleKWs", typeof(bool), typeof(CreateEFormChildWorkItemsConfiguration), false);

        /// <summary>
        /// The child work item settings share the same underlying configuration as this wrapper, so
        /// values written through either are seen by both.
        /// </summary>
        private readonly ChildWorkItemsConfiguration _childWorkItemsConfiguration;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateEFormChildWorkItemsConfiguration"/> class.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        public CreateEFormChildWorkItemsConfiguration(ITaskConfiguration configuration) : base(configuration)
        {
            // Built once per wrapper over the same configuration object passed to the base class.
            this._childWorkItemsConfiguration = new ChildWorkItemsConfiguration(configuration);
        }

        /// <summary>
        /// Gets or sets the Keyword record for the keyword value.
        /// </summary>
        public ItemID KeywordRecordTypeID
        {
            get { return (ItemID)this.GetValue(KeywordRecordTypeIDProperty); }
            set { this.SetValue(KeywordRecordTypeIDProperty, value); }
        }

        /// <summary>
        /// Gets or sets the document type identifier for the eForm document we want to create.
        /// </summary>
        public ItemID EFormDocumentTypeID
        {
            get { return (ItemID)this.GetValue(EFormDocumentTypeIDProperty); }
            set { this.SetValue(EFormDocumentTypeIDProperty, value); }
        }

        /// <summary>
        /// Gets or sets the keyword type.
        /// </summary>
        public ItemID KeywordTypeID
        {
            get { return (ItemID)this.GetValue(KeywordTypeIDProperty); }
            set { this.SetValue(KeywordTypeIDProperty, value); }
        }

        /// <summary>
        /// Gets or sets the keyword value for the given keyword type.
        /// </summary>
        public string KeywordValueNormalizedText
        {
            get { return (string)this.GetValue(KeywordValueNormalizedTextProperty); }
            set { this.SetValue(KeywordValueNormalizedTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether applicable or all parent keywords should be inherited.
        /// </summary>
        public bool InheritKeywords
        {
            get { return (bool)this.GetValue(InheritKeywordsProperty); }
            set { this.SetValue(InheritKeywordsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the type of keywords to inherit.
        /// </summary>
        public TaskConfiguration.InheritKeywordsTypeEnum InheritKeywordsType
        {
            get { return (TaskConfiguration.InheritKeywordsTypeEnum)this.GetValue(InheritKeywordsTypeProperty); }
            set { this.SetValue(InheritKeywordsTypeProperty, value); }
        }

        /// <summary>
        /// Gets the selected inherit keyword types. Must be used with <see cref="InheritKeywords"/> and <see cref="InheritKeywordsType"/>
        /// </summary>
        public ItemID[] InheritSelectedKeywordTypes
        {
            get
            {
                // Can be null, the registered default, when no selection was ever made or the
                // document type has not changed since.
                return (ItemID[])this.GetValue(InheritSelectedKeywordTypesProperty);
            }

            set
            {
                this.SetValue(InheritSelectedKeywordTypesProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the document proper should have its keywords filled after the eForm document is created.
        /// </summary>
        public bool FillDocumentHandleKeywords
        {
            get { return (bool)this.GetValue(FillDocumentHandleKeywordsProperty); }
            set { this.SetValue(FillDocumentHandleKeywordsProperty, value); }
        }

        /// <summary>
        /// Gets the child work items configuration.
        /// </summary>
        public ChildWorkItemsConfiguration ChildWorkItemsConfiguration
        {
            get { return this._childWorkItemsConfiguration; }
        }

        /// <inheritdoc />
        protected override void SetDefaultConfigurationOverride()
        {
            // Only the child work item settings get explicit defaults here; the other properties
            // rely on the defaults given when they were registered.
            this._childWorkItemsConfiguration.SetDefaultConfiguration();
        }
    }

    /// <summary>
    /// The service for getting/settings configuration for a <see cref="TaskConfiguration"/>.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationService"/> class.
        /// </summary>
        /// <param name="module">The owning module.</param>
        /// <param name="taskTypeService">The task service that owns this resource.</param>
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <inheritdoc/>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Defaults are written through the typed wrapper so the registered property defaults
            // and the child work item defaults land in the raw configuration.
            var eFormTaskConfig = new CreateEFormChildWorkItemsConfiguration(args.Configuration);
            eFormTaskConfig.SetDefaultConfiguration();
        }
    }

    /// <summary>
    /// The service for getting configuration report settings.
    /// </summary>
    internal class ConfigurationReportService : ChildWorkItemsConfigurationReportServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationReportService"/> class.
        /// </summary>
        /// <param name="module">The owning module.</param>
        /// <param name="taskTypeService">The task service that owns this resource.</param>
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <inheritdoc />
        protected override async System.Threading.Tasks.Task<IEnumerable<ConfigReportSetting>> GetSettingItemsOverrideAsync(ConfigurationArgs args)
        {
            var settingItems = new List<ConfigReportSetting>();

            //EForm dependencies.
            var taskConfiguration = new CreateEFormChildWorkItemsConfiguration(args.Configuration);
            // The keyword record and eForm lines are always added, even when their IDs are unset.
            settingItems.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_OS_KEYWORD_RECORD"), args.Repository, taskConfiguration.KeywordRecordTypeID));
            settingItems.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_OS_EFORM"), args.Repository, taskConfiguration.EFormDocumentTypeID));
            var keywordsSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_KEYWORDS"));

            //Keywords.
            if (taskConfiguration.KeywordTypeID != null)
            {
                keywordsSection.Items.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_OS_KEYWORD_TYPE"), args.Repository, taskConfiguration.KeywordTypeID));

                // The keyword value line appears only when a real keyword type is chosen;
                // ItemID.None counts as no keyword type.
                if (taskConfiguration.KeywordTypeID != null && taskConfiguration.KeywordTypeID != ItemID.None && taskConfiguration.KeywordValueNormalizedText != null)
                {
                    var kwt = await args.Repository.TryGetRepositoryItemAsync<KeywordType>(taskConfiguration.KeywordTypeID);
                    string kwValue = string.Empty;
                    // The stored text is a normalized value; it is shown in the keyword type's
                    // localized form, and if the type is gone or has no localized form the line
                    // shows an empty value.
                    if (kwt != null && kwt.TryGetLocalizedString((IRepositoryItem)null, taskConfiguration.KeywordValueNormalizedText, out string localizedValue))
                    {
                        kwValue = localizedValue;
                    }

                    keywordsSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORD_VALUE"), kwValue));
                }

                // Inheritance detail is listed only when inheriting is switched on; other enum
                // values add no line.
                if (taskConfiguration.InheritKeywords)
                {
                    switch (taskConfiguration.InheritKeywordsType)
                    {
                        case TaskConfiguration.InheritKeywordsTypeEnum.Everything:
                            keywordsSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_INHERIT_KEYWORDS"), Strings.GetString("STR_RC_ALL")));
                            break;
                        case TaskConfiguration.InheritKeywordsTypeEnum.SelectorKeywordTypes:
                            var inheritNames = new List<string>();
                            // The selection is null until set, so a null list gives an empty name
                            // list rather than an error.
                            if (taskConfiguration.InheritSelectedKeywordTypes != null)
                            {
                                foreach (var id in taskConfiguration.InheritSelectedKeywordTypes)
                                {
                                    var ri = await args.Repository.TryGetRepositoryItemAsync<IRepositoryItem>(id);
                                    // Selected keyword types that no longer exist are dropped from
                                    // the list instead of appearing as blank entries.
                                    if (ri != null)
                                    {
                                        var name = await ri.GetDisplayNameAsync();
                                        inheritNames.Add(name);
                                    }
                                }
                            }

                            keywordsSection.Items.Add(new ConfigReportSettingList(Strings.GetString("STR_RC_WF_INHERIT_KEYWORDS"), inheritNames));
                            break;
                    }
                }

                // The keywords section, including this check box, is added only inside the keyword
                // type branch above.
                keywordsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_FILL_DOCHANDLE_KEYWORDS"), taskConfiguration.FillDocumentHandleKeywords));
                settingItems.Add(keywordsSection);
            }
            return settingItems;
        }
    }
}
