/*
 * Declares an attribute that tags a type with a component-type GUID and name and description
 * string keys. It also provides a reflection helper that pairs every tagged type in this assembly
 * with its attribute. The second part defines an action component that stores a template reference
 * to a UnityForm item. It follows the same create, property and validation pattern as the
 * source-navigation action. Licensing for that action depends on the UnityForms product, and
 * validation reports an empty display name or a template that no longer exists.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.OnBaseApps.Attributes;
using Meldanix.OnBaseApps;
using FenteLor;
using Guard = Meldanix.Common.Guard;
using Meldanix.Services.Client;
using System.Reflection;
using System.Threading.Tasks;
using System.Threading;
using Meldanix.Configuration.Repository.Items.OnBaseApps.Attributes;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow;
using Meldanix.Configuration.Repository.Items.OnBaseApps.Actions;
using Meldanix.OnBaseApps;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository.Items.OnBaseApps;
using Meldanix.Common.Core.Configuration;
using FenteLor;
using System.Threading.Tasks;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.OnBaseApps;
using Meldanix.OnBaseApps.Attributes;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items.Interfaces;
using System.Threading.Tasks;
using System.Threading;
using Meldanix.Localization;

#endregion Using Directives

namespace Meldanix.Configuration.Repository.Items.OnBaseApps.Attributes
{
    /// <summary>
    /// Marks a type with a component-type GUID and two string keys, one for its name and one for
    /// its description. The constructor checks all three, and they are exposed read-only.
    /// </summary>
    public class OBASourceAttribute : System.Attribute
    {
        private readonly System.Guid _componentType;
        private string _nameStringConstant;
        private string _descriptionStringConstant;
        public OBASourceAttribute(string componentType, string nameStringConstant, string descStringConstant)
        {
            Guard.VerifyArgumentNotNull(componentType, nameof(componentType));
            // Guard rejects null first. A non-null string that is not a valid GUID, such as "abc",
            // also throws ArgumentNullException naming componentType, so the bad value fails when
            // the attribute is constructed.
            if (!System.Guid.TryParse(componentType, out _componentType)) { throw new System.ArgumentNullException(nameof(componentType)); }

            // The name and description keys are stored as given; only null is rejected, so empty
            // strings pass.
            Guard.VerifyArgumentNotNull(nameStringConstant, nameof(nameStringConstant));
            _nameStringConstant = nameStringConstant;
            Guard.VerifyArgumentNotNull(descStringConstant, nameof(descStringConstant));
            _descriptionStringConstant = descStringConstant;
        }

        public System.Guid ComponentType => _componentType;

        public string Name => _nameStringConstant;

        public string Description => _descriptionStringConstant;

        /// <summary>
        /// Scans by reflection on every call and returns a new list pairing each tagged type with
        /// its OBASourceAttribute. The list is empty when no type carries the attribute.
        /// </summary>
        public static System.Collections.Generic.List<(System.Type type, OBASourceAttribute attribute)> GetAttributesWithTypes()
        {
            var list = new System.Collections.Generic.List<(System.Type type, OBASourceAttribute attribute)>();
            // Only the assembly containing this code is scanned, so types declared elsewhere are
            // never listed. GetTypes throws ReflectionTypeLoadException if any type in the
            // assembly fails to load.
            foreach (var type in System.Reflection.Assembly.GetExecutingAssembly().GetTypes())
            {
                // Inherited attributes count here, so a subclass of a marked type is listed as
                // well, carrying its base type's attribute.
                if (type.GetCustomAttributes(typeof(OBASourceAttribute), true).Length > 0)
                {
                    // Attribute.GetCustomAttribute also searches ancestors by default, so it finds
                    // the same attribute that the check above detected.
                    var customeTypeAttribute = (OBASourceAttribute)System.Attribute.GetCustomAttribute(type, typeof(OBASourceAttribute));
                    list.Add((type, customeTypeAttribute));
                }
            }
            return list;
        }
    }
}



namespace Meldanix.Configuration.Repository.Items.OnBaseApps.Actions
{
    /// <summary>
    /// As with the navigation action, one type GUID string is shared by the three attributes and
    /// CreateAsync. OBASourceComponent links the TemplateId property key to the ufform type and the
    /// string "ufformnum".
    /// </summary>
    [OBAComponent("1bdc7820-cca3-428a-8018-efae1de2c48e", typeof(OBAActionCreateUnityFormProperties))]
    [OBAActionComponent("1bdc7820-cca3-428a-8018-efae1de2c48e", "STR_OBA_CREATE_UNITY_FORM_ACTION", "STR_OBA_CREATE_UNITY_FORM_ACTION_DESC")]
    [OBASourceComponent("1bdc7820-cca3-428a-8018-efae1de2c48e", (Int64)OBAActionCreateUnityFormProperties.TemplateId, typeof(ufform), "ufformnum")]
    public class OBAActionCreateUnityForm : OBAActionBaseComponent<OBAActionCreateUnityFormProperties>,
        Meldanix.OnBaseApps.IOBAAction
    {
        /// <summary>
        /// Do not call directly - use RepositoryItemFactory.CreateAsync to instantiate this item while accounting for extensions.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public OBAActionCreateUnityForm(
            Repository repository,
            RepositoryItemType itemType,
            RepositoryItemData itemData)
            : base(repository, itemType, itemData)
        {
        }

        #region CreateUnityFormProperties

        /// <summary>
        /// Kept as an Int64 component property and read back as an ItemID of item type UnityForm.
        /// </summary>
        public ItemID TemplateID
        {
            get => GetComponentPropertyAsItemID(OBAActionCreateUnityFormProperties.TemplateId, RepositoryItemType.UnityForm);
            // Same setter pattern as the source reference: the old value is read through the
            // getter and converted, and the write goes through AddOrUpdateComponentProperty with
            // the shared change event.
            set => SetDataObjectProperty(Utility.GetItemIDAsInt64PropertyValue(TemplateID), value,
                val => AddOrUpdateComponentProperty(OBAActionCreateUnityFormProperties.TemplateId, val), BindingEventArgs.TemplateID);
        }

        #endregion CreateUnityFormProperties


        /// <summary>
        /// Takes no help text, so only the display name and template are set after the base
        /// component is created under the group's root. actionGroup must not be null.
        /// </summary>
        public static async System.Threading.Tasks.Task<OBAActionCreateUnityForm> CreateAsync(Repository repository, OBAActionGroup actionGroup, string displayName, string systemName, ItemID templateId,
            System.Threading.CancellationToken cancellation)
        {
            OBAActionCreateUnityForm component = await CreateBaseComponentAsync<OBAActionCreateUnityForm>(repository, actionGroup, actionGroup.RootComponentID, System.Guid.NewGuid(), "1bdc7820-cca3-428a-8018-efae1de2c48e", systemName, cancellation);
            component.DisplayName = displayName;
            component.TemplateID = templateId;
            return component;
        }
        #region Validation
        protected override System.Threading.Tasks.Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings,
                                                                                              System.Threading.CancellationToken cancellation)
        {
            var validationResults = new ValidationResultImpl();

            // Compares only DatabaseID between each UnityForm and the stored template reference.
            System.Predicate<UnityForm> templateIdPredicate = o => o.ID.DatabaseID == TemplateID.DatabaseID;
            if (StringUtils.IsNullOrEmpty(DisplayName))
            {
                validationResults.AddIssue(
                     new ValidationIssueImpl(
                         ValidationCategories.OBAConfigurationIssue,
                         Strings.GetString("STR_OS_OBA_LABEL_EMPTY"),
                         ValidationIssueSeverity.Notification,
                         nameof(DisplayName)));
            }
            // Blocks on the lookup among UnityForm items. A null result adds no issue; only an
            // empty collection reports the template as deleted.
            if (Repository.GetAllItemsAsync(RepositoryItemType.UnityForm, templateIdPredicate).Result?.Count == 0)
            {
                validationResults.AddIssue(
                     new ValidationIssueImpl(
                         ValidationCategories.OBAConfigurationIssue,
                         Strings.GetString("STR_OS_OBAD_TEMPLATE_DELETED"),
                         ValidationIssueSeverity.Notification,
                         nameof(TemplateID)));
            }
            

            return System.Threading.Tasks.Task.FromResult<IValidationResult>(validationResults);
        }


        /// <summary>
        /// The action counts as licensed only when the repository reports the UnityForms product as
        /// licensed.
        /// </summary>
        public static bool IsLicensedInRepository(Repository repository)
        {
            return repository.IsProductLicensed(ProductType.UnityForms);
        }
        #endregion Validation

        /// <summary>
        /// Holds the PropertyChangedEventArgs passed by the TemplateID setter, created once from a
        /// property-selector lambda.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public static readonly System.ComponentModel.PropertyChangedEventArgs TemplateID =
                PropertyHelper.CreateEventArg<OBAActionCreateUnityForm, ItemID>(o => o.TemplateID);
        }
    }
}
