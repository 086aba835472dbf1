/*
 * Sets the defaults for a new queue item-count rule: no queue (ItemID.None), an Equals operator, a
 * count of 0 and counting all items. The operator and count type are stored as long values, which
 * is the type the report service reads CountType back as. The report's range check treats All as
 * the lowest valid count type.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckItemCountForQueue;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDocumentCountForQueue
{
	/// <summary>
	/// CheckDocumentCountForQueue Configuration Service.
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
		/// See <see cref="ITaskTypeConfigurationService.SetDefaultConfiguration(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs)" /> for documentation.
		/// </summary>
		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.QueueID, ItemID.None);
			args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.OperatorType, (long)OperatorTypeEnum.Equals);
			args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.DocumentCount, 0L);
			// With All as the default, the report shows the all-items label, and validation adds
			// no assignee or keyword-type issue.
			args.Configuration.Set(TaskConfiguration.TaskConfigurationConstants.CountType, (long)WhatToCountEnum.All);
		}

		#endregion Public Methods
	}
}
