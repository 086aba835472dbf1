using Meldanix.Workflow.Tasks;
using System;
using System.Text;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks.Rules.CheckDocumentFileFormat;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common;
using Meldanix.Localization;
using Meldanix.Common.Core;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDocumentFileFormat
{
    #region Service Class

    /// <summary>
    /// Service methods for the Check Document File Format Task.
    /// </summary>
    [TaskTypeDocumentCategory]
	[SupportsWorkItemContentType(WorkItemType.Document)]
	[TaskTypeOwner(Meldanix.Workflow.Tasks.TaskTypeOwner.Lpe)]
	internal class Service : ServiceBase
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="module">Parent module.</param>
		public Service(ConfigurationModule module) : base(module, RuleTypeID, Strings.GetString("STR_RC_WFRULE_DOC_RENDITION_EXISTS_OLD"), TaskType.Rule) { }

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// See <see cref="ServiceBase.HelpTopicID"/> for documentation.
		/// </summary>
		public override long HelpTopicID => (long)HelpTopicIDs.WFRule_CheckDocFileFormat;


		/// <summary>
		/// See <see cref="ServiceBase.GetValidationService"/> for documentation.
		/// </summary>
		protected override ITaskTypeValidationService GetValidationService() { return new ValidationService(Module); }

		/// <summary>
		/// See <see cref="ServiceBase.GetConfigurationService"/> for documentation.
		/// </summary>
		protected override ITaskTypeConfigurationService2 GetConfigurationService() { return new ConfigurationService(Module, this); }

		/// <summary>
		/// See <see cref="ServiceBase.GetConfigurationReportService"/> for documentation.
		/// </summary>
		protected override ITaskTypeConfigurationReportService GetConfigurationReportService() { return new ConfigurationReportService(Module, this); }

		#endregion Public Methods

		#region Fields

		/// <summary> Identifier of the rule type. </summary>
		public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(RuleType.CheckDocumentFileFormat);

		#endregion Fields
	}

	#endregion Service Class

	#region Validation Service

	/// <summary>
	/// Service for validating Check Doc File Format.
	/// </summary>
	internal class ValidationService : ValidationServiceBase
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="module">Parent module.</param>
		public ValidationService(ConfigurationModule module) : base(module) { }

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// See <see cref="IValidationService.ValidateAsync"/> for documentation.
		/// </summary>
		public override System.Threading.Tasks.Task<IValidationResult> ValidateAsync(ValidationArgs args, System.Threading.CancellationToken cancellation)
		{
			// This rule type raises no configuration issues; the result is always empty.
			var result = Create<IValidationResult>();

			return System.Threading.Tasks.Task.FromResult(result);
		}

		#endregion Public Methods
	}

	#endregion Validation Service
}
