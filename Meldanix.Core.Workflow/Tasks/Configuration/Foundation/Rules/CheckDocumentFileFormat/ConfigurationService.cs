/*
 * Sets the defaults for a new file-format rule: a BaseFileType ID with DatabaseID 0, and both the
 * revision and rendition options off. The report service treats DatabaseID 0 as the
 * multiple-format case, so these defaults show the multiple label and two unchecked boxes.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckDocumentFileFormat;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDocumentFileFormat
{
    /// <summary>
    /// Check Document File Format Configuration Service.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="module">Parent module.</param>
		/// <param name="taskTypeService">The ITaskTypeService.</param>
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// See <see cref="ITaskTypeConfigurationService.SetDefaultConfiguration"/> for documentation.
		/// </summary>
		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			// The default is stored as an ItemID, which is the type the report service reads
			// FileType back as.
			args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.FileType, new ItemID(RepositoryItemType.BaseFileType, 0));
			args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.LatestRevisionOnly, false);
			args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.DefRenditionOnly, false);
		}

		#endregion Public Methods
	}
}
