using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Services.Client;
using Meldanix.Types;
using Meldanix.Unity.Configuration;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository
{
	/// <summary>
	/// Holds repository level properties supporting OnBase Workflow.
	/// 
	/// Note these repository level properties are internal.  The naming and behavior of various properties may
	/// change in the future.
	/// </summary>
	public class WorkflowGlobals
	{
		/// <summary>
		/// Repository-wide workflow state. The flag setters are internal, so only this assembly
		/// fills them.
		/// </summary>
		private readonly Repository _repository;
		private IWorkflowTaskManagerService _taskManagerService;
		private Func<PropertyBagType> _defaultValueInit;

		public WorkflowGlobals(Repository repository)
		{
			_repository = repository;
			// -1 is the starting value until a license sets a limit; the shown code gives it no
			// other meaning.
			MaximumAllowedLifeCycles = -1;
		} //ctor

		/// <summary>
		/// True if the current user is a workflow administrator, false otherwise
		/// </summary>
		public bool IsWorkflowAdministrator { get; internal set; }

		/// <summary>
		/// True if the repository is set up for Workflow licensing.
		/// </summary>
		public bool IsWorkflowLicensed { get; internal set; }

		/// <summary>
		/// True if the repository has Workflow enabled.
		/// </summary>
		public bool IsWorkflowEnabled { get; internal set; }

		/// <summary>
		/// True if the repository is licensed for Workflow and enabled.
		/// </summary>
		public bool IsWorkflowLicensedAndEnabled
		{
			get { return IsWorkflowLicensed && IsWorkflowEnabled; }
		}

		/// <summary>
		/// The maximum number of allowed Life Cycles from the license we have found in the repository.
		/// </summary>
		public long MaximumAllowedLifeCycles { get; internal set; }

		/// <summary>
		/// True if the current user has the unity rights to create workflow tasks for unity scheduler
		/// </summary>
		public bool CanCreateWorkflowUnitySchedulerTasks { get; internal set; }

		/// <summary>
		/// True if system tasks and events may be configured
		/// </summary>
		public bool AllowSystemTaskAndEventConfiguration { get; internal set; }

		/// <summary>
		/// Identifies the window that is used when one wants to change the window title while iterating through the statuses
		/// </summary>
		public ItemID InboxWindowTitleID { get; internal set; }

		/// <summary>
		/// Identifies the window that is used when one wants to change the window title while iterating through the statuses
		/// </summary>
		public ItemID LifeCycleTreeWindowTitleID { get; internal set; }

		/// <summary>
		/// Identifies the window that is used when one wants to change the window title while iterating through the statuses 
		/// </summary>
		public ItemID RelatedItemsWindowTitleID { get; internal set; }

		/// <summary>
		/// Identifies the window that is used when one wants to change the window title while iterating through the statuses
		/// </summary>
		public ItemID UserInteractionWindowTitleID { get; internal set; }

		/// <summary>
		/// Indicates whether or not this repository contains CallWebServiceSOAPToolkit actions
		/// </summary>
		public bool DatabaseContainsCallWebServiceSOAPToolkitActions { get; internal set; }

		/// <summary>
		/// Indicates whether the repository options to allow Life Cycle navigation in the Graphical Editor are enabled
		/// </summary>
		public bool AllowLCNavigationInGraphicalEditor { get; set; }

		/// <summary>
		/// Gets or sets the options regarding the behavior of workflow
		/// </summary>
		public WorkflowOptions WorkflowOptions { get; set; }

		/// <summary>
		/// Holds the Workflow Task Manager Service that is to be used to optain Workflow Task Services for a connection.
		/// </summary>
		public IWorkflowTaskManagerService TaskManagerService
		{
			get
			{
				// An unset service fails loudly on first use instead of returning null to the
				// caller.
				if (_taskManagerService == null)
					throw new Exception("Workflow Task Manager Service was not set");

				return _taskManagerService;
			}
			set { _taskManagerService = value; }
		}

		internal void Initialize(Element element)
		{
			// The element is assumed to have a Titles child. If it does not, the cast fails or a
			// null reference is thrown.
			Element titles = (Element)element["Titles"];

			// Each missing title falls back to ItemID.None, so all four IDs are always assigned
			// after Initialize runs.
			if (titles.ContainsProperty("Inbox"))
				InboxWindowTitleID = Utility.GetPropertyAsItemID(RepositoryItemType.WindowTitle, titles, "Inbox");
			else
				InboxWindowTitleID = ItemID.None;

			if (titles.ContainsProperty("LifeCycleTree"))
				LifeCycleTreeWindowTitleID = Utility.GetPropertyAsItemID(RepositoryItemType.WindowTitle, titles, "LifeCycleTree");
			else
				LifeCycleTreeWindowTitleID = ItemID.None;

			if (titles.ContainsProperty("RelatedItems"))
				RelatedItemsWindowTitleID = Utility.GetPropertyAsItemID(RepositoryItemType.WindowTitle, titles, "RelatedItems");
			else
				RelatedItemsWindowTitleID = ItemID.None;

			if (titles.ContainsProperty("UserInteraction"))
				UserInteractionWindowTitleID = Utility.GetPropertyAsItemID(RepositoryItemType.WindowTitle, titles, "UserInteraction");
			else
				UserInteractionWindowTitleID = ItemID.None;

			// WorkflowOptions set earlier by a caller is kept. Only the flags present in the
			// element are overwritten, and absent flags keep their previous values.
			if (WorkflowOptions == null)
				WorkflowOptions = new WorkflowOptions();

			if (element.ContainsProperty("UseWorkflowConfigRights"))
				WorkflowOptions.UseWFConfigRights = Convert.ToBoolean(element["UseWorkflowConfigRights"]);

			if (element.ContainsProperty("InitWFOnImport"))
				WorkflowOptions.AlwaysInitWFOnImport = Convert.ToBoolean(element["InitWFOnImport"]);

			if (element.ContainsProperty("InitWFOnReindex"))
				WorkflowOptions.AlwaysInitWFOnReindex = Convert.ToBoolean(element["InitWFOnReindex"]);

			if (element.ContainsProperty("SuppressAutofillInReindex"))
				WorkflowOptions.SuppressAutofillInReindex = Convert.ToBoolean(element["SuppressAutofillInReindex"]);
		}

		/// <summary>
		/// As some objects should default to different types under different 
		/// use cases, the default property bag can be set programmatically, or by 
		/// the system property.
		/// </summary>
		/// <returns></returns>
		public PropertyBagType GetDefaultPropertyBagType()
		{
			// When no factory is set, the result is default(PropertyBagType), meaning the zero or
			// null value of that type.
			if (_defaultValueInit != null)
				return _defaultValueInit();

			return default(PropertyBagType);
		}

		/// <summary>
		/// Passing null clears the factory so the default value is used again.
		/// </summary>
		public void SetDefaultPropertyBagType(Func<PropertyBagType> defaultValueInit)
		{
			_defaultValueInit = defaultValueInit;
		}
	}

	/// <summary>
	/// Container for options that define the behavior of Workflow
	/// </summary>
	public class WorkflowOptions
	{
		/// <summary>
		/// Indicates that the default behavior is to ignore the Workflow Configuration Attributes during the import of
		/// documents into individual document types.
		/// </summary>
		public bool UseWFConfigRights { get; set; }

		/// <summary>
		/// A <see cref="bool"/> indicating if Workflow should always be initialized on import, even
		/// if the Configuration Rights were not selected during import.
		/// </summary>
		public bool AlwaysInitWFOnImport { get; set; }

		/// <summary>
		/// Indicates that workflow is always initialized on reindex, even if Configuration Rights
		/// weren't selected.  ( Even if UseWorkflowConfigRights is false )
		/// </summary>
		public bool AlwaysInitWFOnReindex { get; set; }

		/// <summary>
		/// Indicates whether all the autofill actions in the Life Cycle where the document currently is will be suppressed when doc is reindexed.  
		/// (Even if UseWorkflowConfigRights is true.
		/// </summary>
		public bool SuppressAutofillInReindex { get; set; }
	}
}
