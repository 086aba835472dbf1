using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Content;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.AddDocumentCfgActs;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.AddPresetTimeStamp;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.ArchiveDocument;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.ArchiveDocumentsByDocument;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.ArchiveDocumentsByDocumentType;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.ChangeContentSource;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.CheckInDocument;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.CheckOutDocument;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.CloneDocument;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.CopyDocument;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.CopyDocumentByDocType;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.CreateDocument;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.CreateDocumentStep2;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.CreateFeature;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.CreateFolder;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.CreatePackageFromTemplate;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.DeleteAuditTrail;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.DeleteDocument;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.DeleteFolder;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.DeleteRelationship;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.EditProperties;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.GetExternalDocument;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.GetExternalFile;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.LockDocument;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.MoveFolder;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.RandomQueueVersionSorter;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.ReindexDocument;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.ReindexFolder;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.RelateDocuments;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.RemoveDocumentsFromFolder;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.RenameFolder;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.RequestApproval;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.RetentionAssignment;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.RetentionSearch;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.RetrieveLatestVersion;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.RetrieveSpecificVersion;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.SendSupplementalMarkup;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.TransferSigningDataToDocument;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.UniqueQueueVersionSorter;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.UnlockDocument;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.UpdateDocumentKeywords;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.UpdateDocumentMetrics;
using Meldanix.Core.Workflow.Tasks.Configuration.Documents.Actions.UploadNewVersion;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.FilterDefinitions.AssociationFilters;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.FilterDefinitions.BaseFilters;
using Meldanix.Core.Workflow.Tasks.Configuration.Localization;
using Meldanix.Core.Workflow.Tasks.Configuration.NativeConfiguration.FormData;
using Meldanix.Core.Workflow.Tasks.Configuration.NativeConfiguration.TaskConfiguration.ValueProviderResolvers.IDValueNameValuePairs;
using Meldanix.Core.Workflow.Tasks.Configuration.NativeConfiguration.TaskConfiguration.ValueProviderResolvers.TextValueNameValuePairs;
using Meldanix.Core.Workflow.Tasks.Configuration.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Services.Data;
using Meldanix.Core.Workflow.Tasks.Configuration.Services.References;
using Meldanix.Core.Workflow.Tasks.Configuration.Services.Security;
using Meldanix.Core.Workflow.Tasks.Configuration.Services.TypedTask;
using Meldanix.Core.Workflow.Tasks.Configuration.Services.Unity;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Core.Workflow.Tasks.Configuration.ValueProviders.DataFormDefaultNameProviders;
using Meldanix.Core.Workflow.Tasks.Configuration.ValueProviders.DesktopIconNameProviders;
using Meldanix.Core.Workflow.Tasks.Configuration.ValueProviders.RepositoryItemProviders;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Configuration.StudioCompatible;
using Meldanix.Workflow.Execution.Types;
using Meldanix.Workflow.Shared.Content;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Content;
using Meldanix.Workflow.Tasks.References;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SharePoint.Actions.AddToContentSource
{
    /// <summary>
    /// All behaviour comes from ConfigurationServiceBase with the typed Configuration. There is no
    /// default override, so ContentSourceID starts at zero and ValidationService flags it until one
    /// is chosen. This is consistent with WriteOverride, which skips non-positive IDs, so a saved
    /// but unset action reads back as unset. Any default added here must use the same key as
    /// TaskConfigurationConstants.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        #region Constructor
        /// <summary>
        /// Class instance constructor
        /// </summary>
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }
        #endregion
    }
}
