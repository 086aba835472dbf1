using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Configuration;
using System.Threading;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Routing;
using Meldanix.Core.Routing.Processors;
using Meldanix.Localization;
using Convert = System.Convert;

namespace Meldanix.Configuration.Repository.Items
{
	/// <summary>Represents a custom process status step.
	/// </summary>
	public class CustomProcessStatusStep : StatusStep
	{
		/// <summary>
		/// The numbers this step keeps in Settings.ActionSettings for its processes. Scripts, document
		/// status and document type are the process types CustomProcessSettings gives them, which
		/// its custom process rows are matched by, and the XML rendition and scanning service
		/// exports the server's process types (CustomProcessType); the page separation and discard
		/// options are the BatchDocumentAction numbers the import step keeps the same options
		/// under. No caller or data shows the other numbers, so they take unused ones above
		/// BatchDocumentAction's.
		/// </summary>
		public new static class ActionSettings
		{
			public const long ExecuteScripts = (long)CustomProcessSettings.ExecuteScript;
			public const long ModifyDocStatus = (long)CustomProcessSettings.ModifyDocumentStatus;
			public const long ModifyDocType = (long)CustomProcessSettings.ModifyDocType;
			public const long CustomSeparateBlankPages = (long)BatchDocumentAction.SeparateBlankPages;
			public const long CustomDiscardBlankPage = (long)BatchDocumentAction.DiscardBlankPage;
			public const long CustomMaintainBlankPages = (long)BatchDocumentAction.MaintainBlankPageCount;
			public const long CustomDiscardSuppressedPages = (long)BatchDocumentAction.DiscardSuppressedPages;
			public const long CustomSeparatePatchCode = (long)BatchDocumentAction.SeparatePatchCodes;
			public const long CustomDiscardPatchPage = (long)BatchDocumentAction.DiscardPatchPage;
			public const long CustomDiscardPatchBack = (long)BatchDocumentAction.DiscardPatchBack;
			public const long OnBaseClient = 208;
			public const long SendToXMLRendition = (long)Meldanix.Core.Batch.Routing.CustomProcessType.ExportDocsAndIndexingXML;
			public const long SendToScanningService = (long)Meldanix.Core.Batch.Routing.CustomProcessType.ExportScanningServices;
			public const long SendToEIS = 211;
		}

		private List<ScanQueueCustomProcessingScript> _scripts;

		/// <summary>Initializes an instance of CustomProcessStatusStep class.
		/// </summary>
		/// <param name="baseStep">Step created to get custom procesess from.</param>
		public CustomProcessStatusStep(StatusStep baseStep) : base(baseStep)
		{
			// The base step is linked back to this wrapper so that later lookups through the base
			// step reach this subclass.
			baseStep.SpecificStep = this;
			IsAutomateSet = true;
			IsAutomateVisible = false;
			_scripts = new List<ScanQueueCustomProcessingScript>();
			// This blocks until the repository returns every script. Items that do not clone to
			// ScanQueueCustomProcessingScript are skipped.
			foreach (ScanQueueCustomProcessingScript script in AsyncUtils.RunSynchronously(() => Repository.GetAllItemsAsync<ScanQueueCustomProcessingScript>(RepositoryItemType.UnityScript)))
			{
				var copiedScript = script.Clone() as ScanQueueCustomProcessingScript;
				if (copiedScript != null)
				{
					_scripts.Add(copiedScript);
				}
			}
			// The scripts must be cloned before they are marked. IsSelected is set on the copies,
			// so the repository items are not changed.
			SetSelectedScripts();
			// A saved step with no other action configured falls back to the client process. New
			// steps, with DatabaseID 0 or less, are left untouched.
			if (!IsSendToWorkflowSet && !IsChangeDocumentStatusSet && !IsChangeDocumentTypeSet && !IsExecuteScriptSet && !IsOnBaseClientProcessSet && DatabaseID > 0)
			{
				IsOnBaseClientProcessSet = true;
			}
		}

		#region Custom Processes

		/// <summary>Determines whether the automatic separation of blank pages process has be set.
		/// </summary>
		public bool IsCustomSeparateBlankPagesSet
		{
			get { return Settings.ActionSettings.Contains(ActionSettings.CustomSeparateBlankPages); }
			set { this.SetDataObjectProperty(IsCustomSeparateBlankPagesSet, value, v => SetSetting(v, Settings.ActionSettings, ActionSettings.CustomSeparateBlankPages)); }
		}

		/// <summary>Determines whether the automatic removal of blank pages process has be set.
		/// </summary>
		public bool IsCustomDiscardBlankPageSet
		{
			get { return Settings.ActionSettings.Contains(ActionSettings.CustomDiscardBlankPage); }
			set { this.SetDataObjectProperty(IsCustomDiscardBlankPageSet, value, v => SetSetting(v, Settings.ActionSettings, ActionSettings.CustomDiscardBlankPage)); }
		}

		/// <summary>Determines whether the maintain blank pages process has be set.
		/// </summary>
		public bool IsCustomMaintainBlankPagesSet
		{
			get { return Settings.ActionSettings.Contains(ActionSettings.CustomMaintainBlankPages); }
			set { this.SetDataObjectProperty(IsCustomMaintainBlankPagesSet, value, v => SetSetting(v, Settings.ActionSettings, ActionSettings.CustomMaintainBlankPages)); }
		}

		/// <summary>Determines whether the automatic removal of suppressed pages process has be set.
		/// </summary>
		public bool IsCustomDiscardSuppressedPagesSet
        {
			get { return Settings.ActionSettings.Contains(ActionSettings.CustomDiscardSuppressedPages); }
			set { this.SetDataObjectProperty(IsCustomDiscardSuppressedPagesSet, value, v => SetSetting(v, Settings.ActionSettings, ActionSettings.CustomDiscardSuppressedPages)); }
		}

		/// <summary>Determines whether the automatically remove patch code page process has be set.
		/// </summary>
		public bool IsCustomSeparatePatchCodeSet
		{
			get { return Settings.ActionSettings.Contains(ActionSettings.CustomSeparatePatchCode); }
			set { this.SetDataObjectProperty(IsCustomSeparatePatchCodeSet, value, v => SetSetting(v, Settings.ActionSettings, ActionSettings.CustomSeparatePatchCode)); }
		}

		/// <summary>Determines whether the automatic removal of patch code page process has be set.
		/// </summary>
		public bool IsCustomDiscardPatchPageSet
		{
			get { return Settings.ActionSettings.Contains(ActionSettings.CustomDiscardPatchPage); }
			set { this.SetDataObjectProperty(IsCustomDiscardPatchPageSet, value, v => SetSetting(v, Settings.ActionSettings, ActionSettings.CustomDiscardPatchPage)); }
		}

		/// <summary>Determines whether the automatic removal of patch back pages process has be set.
		/// </summary>
		public bool IsCustomDiscardPatchBackSet
		{
			get { return Settings.ActionSettings.Contains(ActionSettings.CustomDiscardPatchBack); }
			set { this.SetDataObjectProperty(IsCustomDiscardPatchBackSet, value, v => SetSetting(v, Settings.ActionSettings, ActionSettings.CustomDiscardPatchBack)); }
		}

		/// <summary>Determines whether the OnBase Client process has be set.
		/// </summary>
		public bool IsOnBaseClientProcessSet
		{
			get { return Settings.ActionSettings.Contains(ActionSettings.OnBaseClient); }
			set 
			{
				// The client process excludes automation and the workflow, status and type
				// actions. Their setters also clear this flag when they are turned on, so only one
				// side stays set.
				this.SetDataObjectProperty(IsOnBaseClientProcessSet, value, v => SetSetting(v, Settings.ActionSettings, ActionSettings.OnBaseClient));
				if (value)
				{
					IsAutomateSet = false;
					IsSendToWorkflowSet = false;
					IsChangeDocumentStatusSet = false;
					IsChangeDocumentTypeSet = false;
				}
				else
				{
					IsAutomateSet = true;
				}
			}
		}

		/// <summary>Determines whether the send to workflow process has been set.
		/// </summary>
		public bool IsSendToWorkflowSet
		{
			get
			{
				var workflowSetting = GetCustomSetting(CustomProcessSettings.SendToWorkflow);
				return workflowSetting != null &&
					StringUtils.IsNotNullOrEmpty(workflowSetting.processconfig) &&
					Convert.ToInt64(workflowSetting.processconfig) >= 0;
			}
			set
			{
				var workflowSetting = GetCustomSettingAndCreateNewIfDoesNotExist(CustomProcessSettings.SendToWorkflow);
				// In processconfig, -1 means the workflow action is off and 0 means it is on with
				// no lifecycle yet. A positive value is a lifecycle ID and still reads as on,
				// because the getter tests for >= 0.
				var dbValue = value ? 0 : -1;
				SetDataObjectProperty(workflowSetting.processconfig, dbValue.ToString(), StringComparison.InvariantCultureIgnoreCase, param => workflowSetting.processconfig = param);
				if (value) { IsOnBaseClientProcessSet = false; }
			}
		}

		/// <summary>Gets/Sets the lifecycle to associate documentsto.
		/// </summary>
		public WFLifeCycle SelectedLifeCycle
		{
			get
			{
				var workflowSetting = GetCustomSetting(CustomProcessSettings.SendToWorkflow);
				// An empty or missing processconfig counts as 0, so no lifecycle is returned.
				// Non-numeric text would make Convert.ToInt64 throw.
				var lifeCycleID = workflowSetting != null && StringUtils.IsNotNullOrEmpty(workflowSetting.processconfig) ? Convert.ToInt64(workflowSetting.processconfig) : 0;
				return lifeCycleID <= 0 ? null : LifeCycles.FirstOrDefault(match => match.ID.DatabaseID == lifeCycleID);
			}
			set
			{
				var workflowSetting = GetCustomSettingAndCreateNewIfDoesNotExist(CustomProcessSettings.SendToWorkflow);
				// While send-to-workflow is off, this always writes -1, whatever value is passed.
				// Turn IsSendToWorkflowSet on first, or the selection is lost.
				SetDataObjectProperty(workflowSetting.processconfig, !IsSendToWorkflowSet ? (-1).ToString() : (value == null ? 0 : value.ID.DatabaseID).ToString(), StringComparison.InvariantCultureIgnoreCase, param => workflowSetting.processconfig = param);
			}
		}

        /// <summary>
        /// Lifecycles available when user groups have access to the step's scan queue
        /// </summary>
        public IEnumerable<WFLifeCycle> LifeCycles
        {
            get
            {
                if(ScanProcess != null)
                {
                    var scanQueue = ScanQueue.FromID(Repository, new ItemID(RepositoryItemType.ScanQueue, ScanProcess.ScanQueueID));
                    if(scanQueue != null)
                    {
                        // NotifyTaskCompletion.Result is read at once. The user group list only
                        // acts as a gate, and the lifecycles returned are not filtered by it.
                        var userGroups = new NotifyTaskCompletion<IEnumerable<UserGroup>>(scanQueue.GetUserGroupsWithAccessAsync(CancellationToken.None));
                        if(userGroups != null && userGroups.Result != null)
                        {
                            var lifecycles = new NotifyTaskCompletion<RepositoryItemList<WFLifeCycle>>(WFLifeCycle.GetLifeCyclesAsync(Repository));
                            if(lifecycles != null)
                            {
                                return lifecycles.Result;
                            }
                        }
                    }
                }

                return Enumerable.Empty<WFLifeCycle>();
            }
        }

		/// <summary>Determines whether the change document status process has been set.
		/// </summary>
		public bool IsChangeDocumentStatusSet
		{
			get { return Settings.ActionSettings.Contains(ActionSettings.ModifyDocStatus); }
			set
			{
				this.SetDataObjectProperty(IsChangeDocumentStatusSet, value, v => SetSetting(v, Settings.ActionSettings, ActionSettings.ModifyDocStatus));
				// Turning the action off resets both the status and the keyword option. Each of
				// their setters writes -1 while the action is off.
				if (!value)
				{
					SelectedDocumentStatus = DocumentStatus.Unknown;
					IsSetStatusBasedOnReqKeywordsSet = false;
				}
				else { IsOnBaseClientProcessSet = false; }
			}
		}

		/// <summary>Determines whether document statuses are to be set from the required keywords doctypes.
		/// </summary>
		public bool IsSetStatusBasedOnReqKeywordsSet
		{
			get
			{
				var changeDocStatusSetting = GetCustomSetting(CustomProcessSettings.ModifyDocumentStatus);
				return changeDocStatusSetting != null && StringUtils.IsNotNullOrEmpty(changeDocStatusSetting.processconfig2) &&
					Convert.ToInt64(changeDocStatusSetting.processconfig2) >= 0;
			}
			set
			{
				var changeDocStatusSetting = GetCustomSettingAndCreateNewIfDoesNotExist(CustomProcessSettings.ModifyDocumentStatus);
				// This writes -1 whenever change-document-status is off, so the option can only be
				// switched on after that action.
				SetDataObjectProperty(changeDocStatusSetting.processconfig2,
				                      !IsChangeDocumentStatusSet ? (-1).ToString() : (value ? 0 : -1).ToString(), StringComparison.InvariantCultureIgnoreCase,
				                      param => changeDocStatusSetting.processconfig2 = param);
                if (value)
                {
                    // Taking statuses from required keywords replaces any fixed status, so the
                    // selection is reset.
                    SelectedDocumentStatus = DocumentStatus.Unknown;
                }
			}
		}

		/// <summary>Gets/Sets the document status to be set to.
		/// </summary>
		public DocumentStatus SelectedDocumentStatus
		{
			get
			{
                var changeDocStatusSetting = GetCustomSetting(CustomProcessSettings.ModifyDocumentStatus);
				if (changeDocStatusSetting != null && StringUtils.IsNotNullOrEmpty(changeDocStatusSetting.processconfig))
				{
                    return (DocumentStatus)Convert.ToInt64(changeDocStatusSetting.processconfig);
				}
				return DocumentStatus.Unknown;
			}
			set
			{
				var changeDocStatusSetting = GetCustomSettingAndCreateNewIfDoesNotExist(CustomProcessSettings.ModifyDocumentStatus);
				// Negative enum values, and any value while the action is off, are stored as -1.
				// The getter then casts -1 back to DocumentStatus without mapping it to Unknown.
				SetDataObjectProperty(changeDocStatusSetting.processconfig,
				                      !IsChangeDocumentStatusSet
				                      	? (-1).ToString()
				                      	: ((long)value >= 0 ? ((long)value).ToString() : (-1).ToString()),
				                      StringComparison.InvariantCultureIgnoreCase, param => changeDocStatusSetting.processconfig = param);
			}
		}

        /// <summary>
        /// Gets the statuses to show in the Document Status dropdown
        /// </summary>
        public Dictionary<DocumentStatus, string> DocumentStatuses
        {
            get
            {
                var docStatuses = new Dictionary<DocumentStatus, string>();
                // No statuses are offered until the step belongs to a scan process.
                if (ScanProcess != null)
                {
                    docStatuses.Add(DocumentStatus.Indexed, Strings.GetString("STR_OS_INDEXED"));
                    docStatuses.Add(DocumentStatus.Unindexed, Strings.GetString("STR_OS_UNINDEXED"));
                    docStatuses.Add(DocumentStatus.RescanNeeded, Strings.GetString("STR_OS_NEEDS_RESCAN"));
                }
                return docStatuses;
            }
        }

		/// <summary>Determines whether Change Document Type process has been set.
		/// </summary>
		public bool IsChangeDocumentTypeSet
		{
			get { return Settings.ActionSettings.Contains(ActionSettings.ModifyDocType); }
			set
			{
				this.SetDataObjectProperty(IsChangeDocumentTypeSet, value, v => SetSetting(v, Settings.ActionSettings, ActionSettings.ModifyDocType));
				if (!value)
				{
					SelectedDocumentType = null;
				}
				else { IsOnBaseClientProcessSet = false; }
			}
		}

		/// <summary>Gets/Sets the latest document type set to.
		/// </summary>
		public DocumentType SelectedDocumentType
		{
			get
			{
				var changeDocTypeSetting = GetCustomSetting(CustomProcessSettings.ModifyDocType);
				if (changeDocTypeSetting != null && StringUtils.IsNotNullOrEmpty(changeDocTypeSetting.processconfig))
				{
					// Matches only document types assigned to the step's scan queue. If an ID is
					// no longer assigned, the result is null.
					return CustomProcessDocumentTypes.FirstOrDefault(match => match.ID.DatabaseID == Convert.ToInt64(changeDocTypeSetting.processconfig));
				}
				return null;
			}
			set
			{
				var changeDocTypeSetting = GetCustomSettingAndCreateNewIfDoesNotExist(CustomProcessSettings.ModifyDocType);
				// As with the lifecycle, this writes -1 while change-document-type is off, and 0
				// when null is set while the action is on.
				SetDataObjectProperty(changeDocTypeSetting.processconfig, !IsChangeDocumentTypeSet ? (-1).ToString() : (value == null ? 0 : value.ID.DatabaseID).ToString(), StringComparison.InvariantCultureIgnoreCase, param => changeDocTypeSetting.processconfig = param);
			}
		}

		/// <summary>Returns document types assigned to the scan queue of the custom process status step.
		/// </summary>
		public IEnumerable<DocumentType> CustomProcessDocumentTypes
        {
            get
            {
                if(ScanProcess != null)
                {
                    var scanQueue = ScanQueue.FromID(Repository, new ItemID(RepositoryItemType.ScanQueue, ScanProcess.ScanQueueID));
                    if(scanQueue != null)
                    {
                        var nt = new NotifyTaskCompletion<IEnumerable<DocumentType>>(scanQueue.GetAssignedDocumentTypesAsync(CancellationToken.None));
                        if(nt != null)
                        {
                            return nt.Result;
                        }
                    }
                }

                return Enumerable.Empty<DocumentType>();
            }
		}

        /// <summary>Whether licence has access to Send to Workflow
        /// </summary>
        public bool IsWorkflowLicensed
        {
            get { return Repository.IsProductLicensed(ProductType.OnBaseWorkflow) || Repository.IsProductLicensed(ProductType.OnBaseClientWorkflowIntegration) || Repository.IsProductLicensed(ProductType.OnBaseStudioForWorkflow) || Repository.IsProductLicensed(ProductType.OnBaseStudioWorkflowExtensions) || Repository.IsProductLicensed(ProductType.OnBaseCMIntegration); }
        }

        /// <summary>Gets/sets whether the send to XML rendition process has been set.
		/// </summary>
		public bool IsSendToXMLRenditionSet
		{
			get { return Settings.ActionSettings.Contains(ActionSettings.SendToXMLRendition); }
			set { this.SetDataObjectProperty(Settings.ActionSettings.Contains(ActionSettings.SendToXMLRendition), value, v => SetSetting(v, Settings.ActionSettings, ActionSettings.SendToXMLRendition)); }
		}

		/// <summary>Gets/Sets whether the send file to the scanning servie process has been set.
		/// </summary>
		public bool IsSendToScanningServiceSet
		{
			get { return Settings.ActionSettings.Contains(ActionSettings.SendToScanningService); }
			set { this.SetDataObjectProperty(IsSendToScanningServiceSet, value, v => SetSetting(v, Settings.ActionSettings, ActionSettings.SendToScanningService)); }
		}

        /// <summary>Whether licence has access to OnBase Print Server Queues
        /// </summary>
        public bool IsEISLicensed
        {
            get { return Repository.IsProductLicensed(ProductType.OnBasePrintServerQueues); }
        }

        /// <summary>Gets/Sets whether to send documents into EIS.
        /// </summary>
        public bool IsSendToEISSet
        {
            get { return Settings.ActionSettings.Contains(ActionSettings.SendToEIS); }
            set { this.SetDataObjectProperty(IsSendToEISSet, value, v => SetSetting(v, Settings.ActionSettings, ActionSettings.SendToEIS)); }
        }

        /// <summary>Determines whether the execute scripts process has been set.
		/// </summary>
		public bool IsExecuteScriptSet
		{
			get { return Settings.ActionSettings.Contains(ActionSettings.ExecuteScripts); }
			set
			{
				this.SetDataObjectProperty(IsExecuteScriptSet, value, v => SetSetting(v, Settings.ActionSettings, ActionSettings.ExecuteScripts));
				if (!value)
				{
					// Script rows are kept but cut loose from their script by zeroing
					// unityscriptnum. They are not deleted, so their seqnums stay.
					EnumerableUtils.SafeForEach(GetCustomProcesses().Where(proc => proc.processtype == (int)ActionSettings.ExecuteScripts), script => script.unityscriptnum = 0);
				}
				else { IsOnBaseClientProcessSet = false; }
			}
		}

        /// <summary>Gets all possible scripts that could be used as a custom process.
		/// </summary>
		public List<ScanQueueCustomProcessingScript> Scripts
		{
			get { return _scripts; }
		}

		/// <summary>Returns the collection of configurations.
		/// </summary>
		public ObservableCollection<ConfigurationBase> Configurations
		{
			get { return Settings.Configurations; }
		}

		/// <summary>Determines whether the clear QA status process has be set.
		/// </summary>
		public bool IsClearQAStatusSet
		{
			get
			{
				var clearQAStatusSetting = GetCustomSetting(CustomProcessSettings.ClearQaStatus);
				return clearQAStatusSetting != null && StringUtils.IsNotNullOrEmpty(clearQAStatusSetting.processconfig) &&
					Convert.ToInt64(clearQAStatusSetting.processconfig) >= 0;
			}
			set
			{
				var clearQAStatusSetting = GetCustomSettingAndCreateNewIfDoesNotExist(CustomProcessSettings.ClearQaStatus);
				// Same -1 or 0 encoding as send-to-workflow. Turning this off also clears every
				// sub-flag, so none survive a disabled action.
				SetDataObjectProperty(clearQAStatusSetting.processconfig, (value ? 0 : -1).ToString(), StringComparison.InvariantCultureIgnoreCase, param => clearQAStatusSetting.processconfig = param);
				if (value) { IsOnBaseClientProcessSet = false; }
				else
				{
					IsClearManagerResolutionSet = false;
					IsClearQAReIndexSet = false;
					IsClearQAReviewSet = false;
					IsClearRescanDocumentSet = false;
					IsClearRescanPageSet = false;
					IsClearScanAdditionalPagesSet = false;
				}
			}
		}

		/// <summary>Determines whether the clear QA status process QA review is to be cleared.
		/// </summary>
		public bool IsClearQAReviewSet
		{
			get
			{
				var clearQAStatusSetting = GetCustomSetting(CustomProcessSettings.ClearQaStatus);
				return clearQAStatusSetting != null && FlagUtility.IsFlagSet(clearQAStatusSetting.flags, ClearQAStatusSettings.ClearQAReview);
			}
			set
			{
				var clearQAStatusSetting = GetCustomSettingAndCreateNewIfDoesNotExist(CustomProcessSettings.ClearQaStatus);
				// Each sub-flag creates the ClearQaStatus row if it is missing. Setting a flag
				// while the action is off therefore leaves a row with processconfig still empty,
				// which reads as off.
				var newSetting = FlagUtility.SetFlag(clearQAStatusSetting.flags, ClearQAStatusSettings.ClearQAReview, value);
				SetDataObjectProperty(clearQAStatusSetting.flags, newSetting, param => clearQAStatusSetting.flags = param);
			}
		}

		/// <summary>Determines whether the clear QA status process manager resolution is to be cleared.
		/// </summary>
		public bool IsClearManagerResolutionSet
		{
			get
			{
				var clearQAStatusSetting = GetCustomSetting(CustomProcessSettings.ClearQaStatus);
				return clearQAStatusSetting != null && FlagUtility.IsFlagSet(clearQAStatusSetting.flags, ClearQAStatusSettings.ClearManagerResolution);
			}
			set
			{
				var clearQAStatusSetting = GetCustomSettingAndCreateNewIfDoesNotExist(CustomProcessSettings.ClearQaStatus);
				var newSetting = FlagUtility.SetFlag(clearQAStatusSetting.flags, ClearQAStatusSettings.ClearManagerResolution, value);
				SetDataObjectProperty(clearQAStatusSetting.flags, newSetting, param => clearQAStatusSetting.flags = param);
			}
		}

		/// <summary>Determines whether the clear QA status process re-index is to be cleared.
		/// </summary>
		public bool IsClearQAReIndexSet
		{
			get
			{
				var clearQAStatusSetting = GetCustomSetting(CustomProcessSettings.ClearQaStatus);
				return clearQAStatusSetting != null && FlagUtility.IsFlagSet(clearQAStatusSetting.flags, ClearQAStatusSettings.ClearReIndex);
			}
			set
			{
				var clearQAStatusSetting = GetCustomSettingAndCreateNewIfDoesNotExist(CustomProcessSettings.ClearQaStatus);
				var newSetting = FlagUtility.SetFlag(clearQAStatusSetting.flags, ClearQAStatusSettings.ClearReIndex, value);
				SetDataObjectProperty(clearQAStatusSetting.flags, newSetting, param => clearQAStatusSetting.flags = param);
			}
		}

		/// <summary>Determines whether the clear QA status process re-scan/rescan document is to be cleared.
		/// </summary>
		public bool IsClearRescanDocumentSet
		{
			get
			{
				var clearQAStatusSetting = GetCustomSetting(CustomProcessSettings.ClearQaStatus);
				return clearQAStatusSetting != null && FlagUtility.IsFlagSet(clearQAStatusSetting.flags, ClearQAStatusSettings.ClearReScanDocument);
			}
			set
			{
				var clearQAStatusSetting = GetCustomSettingAndCreateNewIfDoesNotExist(CustomProcessSettings.ClearQaStatus);
				var newSetting = FlagUtility.SetFlag(clearQAStatusSetting.flags, ClearQAStatusSettings.ClearReScanDocument, value);
				SetDataObjectProperty(clearQAStatusSetting.flags, newSetting, param => clearQAStatusSetting.flags = param);
			}
		}

		/// <summary>Determines whether the clear QA status process re-scan/rescan page is to be cleared.
		/// </summary>
		public bool IsClearRescanPageSet
		{
			get
			{
				var clearQAStatusSetting = GetCustomSetting(CustomProcessSettings.ClearQaStatus);
				return clearQAStatusSetting != null && FlagUtility.IsFlagSet(clearQAStatusSetting.flags, ClearQAStatusSettings.ClearReScanPage);
			}
			set
			{
				var clearQAStatusSetting = GetCustomSettingAndCreateNewIfDoesNotExist(CustomProcessSettings.ClearQaStatus);
				var newSetting = FlagUtility.SetFlag(clearQAStatusSetting.flags, ClearQAStatusSettings.ClearReScanPage, value);
				SetDataObjectProperty(clearQAStatusSetting.flags, newSetting, param => clearQAStatusSetting.flags = param);
			}
		}

		/// <summary>Determines whether the clear QA status process remove/scan additional pages is to be cleared.
		/// </summary>
		public bool IsClearScanAdditionalPagesSet
		{
			get
			{
				var clearQAStatusSetting = GetCustomSetting(CustomProcessSettings.ClearQaStatus);
				return clearQAStatusSetting != null && FlagUtility.IsFlagSet(clearQAStatusSetting.flags, ClearQAStatusSettings.ClearScanAddPages);
			}
			set
			{
				var clearQAStatusSetting = GetCustomSettingAndCreateNewIfDoesNotExist(CustomProcessSettings.ClearQaStatus);
				var newSetting = FlagUtility.SetFlag(clearQAStatusSetting.flags, ClearQAStatusSettings.ClearScanAddPages, value);
				SetDataObjectProperty(clearQAStatusSetting.flags, newSetting, param => clearQAStatusSetting.flags = param);
			}
		}

		/// <summary>Copies the custom process settings of the specified step.
		/// </summary>
		/// <param name="statusStep">The status step you are copying settings from.</param>
		public void CopyCustomProcessSettingsOfSpecifiedStep(CustomProcessStatusStep statusStep)
		{
			// Copies keep the source seqnum and queuenum but take this step's DatabaseID. Flags
			// are copied as well.
			foreach (var process in statusStep.GetCustomProcesses())
			{
				var newCustomProcess = CreateCopyOfCustomProcess(process);
				newCustomProcess.statusstepnum = DatabaseID;
				AddDataObject(newCustomProcess);
			}
			// Send-to-workflow must be copied before the lifecycle, status and type, because their
			// setters write -1 while the matching action is off. The status and type actions
			// follow the copied action settings, which are assumed to be in place already.
			IsSendToWorkflowSet = statusStep.IsSendToWorkflowSet;
			SelectedLifeCycle = statusStep.SelectedLifeCycle;
			SelectedDocumentStatus = statusStep.SelectedDocumentStatus;
			SelectedDocumentType = statusStep.SelectedDocumentType;
		}

		/// <summary>Gets the sequence by process type.
		/// </summary>
		/// <param name="processType">Type of the process.</param>
		/// <param name="scriptID">The script ID.</param>
		/// <returns>sequence number of process</returns>
		public long GetSequenceByProcessType(CustomProcessSettings processType, long scriptID = 0)
		{
			var processes = GetCustomProcesses();
			if (processes != null)
			{
				// Script processes are matched by script ID as well, since a step can have
				// several. The result is -1 when nothing matches.
				var processItem = processType == CustomProcessSettings.ExecuteScript ? processes.FirstOrDefault(process => process.processtype == (int)processType && process.unityscriptnum == scriptID) : processes.FirstOrDefault(process => process.processtype == (int)processType);
				if (processItem != null)
				{
					return processItem.seqnum;
				}
			}
			return -1;
		}

		/// <summary>
		/// Sets the custom process sequence.
		/// </summary>
		/// <param name="processType">Type of the process.</param>
		/// <param name="sequence">The sequence.</param>
		/// <param name="scriptID">The script ID.</param>
		public void SetCustomProcessSequence(CustomProcessSettings processType, long sequence, long scriptID = 0)
		{
			var processes = GetCustomProcesses();
			if (processes != null)
			{
				var processItem = processType == CustomProcessSettings.ExecuteScript ? processes.FirstOrDefault(match => match.processtype == (int)processType && match.unityscriptnum == scriptID) :
								  processes.FirstOrDefault(match => match.processtype == (int)processType);
				if (processItem != null)
				{
					// The range is taken before any value changes, and the loop compares against
					// processItem.seqnum, which is not updated until after the loop. Moving the
					// final assignment above the loop would flip the direction and shift the wrong
					// items.
					var updateList = sequence > processItem.seqnum
						? processes.Where(match => match.seqnum > processItem.seqnum && match.seqnum <= sequence)
						: processes.Where(match => match.seqnum < processItem.seqnum && match.seqnum >= sequence);
					if (updateList != null)
					{
						foreach (var item in updateList)
						{
							if (sequence > processItem.seqnum)
							{
								SetDataObjectProperty(item.seqnum, item.seqnum - 1, v => item.seqnum = v);
							}
							else
							{
								SetDataObjectProperty(item.seqnum, item.seqnum + 1, v => item.seqnum = v);
							}
						}
					}
					// This runs last so that the moved item is outside the shifted range while the
					// others are renumbered.
					SetDataObjectProperty(processItem.seqnum, sequence, v => processItem.seqnum = v);
				}
			}
		}

		/// <summary>Sets all the sequences of the custom processes to a number beginning at 0.
		/// </summary>
		public void SetUnorderedProcessList()
		{
			var customProcesses = GetCustomProcesses();
			if (customProcesses != null)
			{
				var orderedList = new List<long>();
				bool foundNumber = false;
				foreach (var customProcess in customProcesses)
				{
					if (orderedList.Contains(customProcess.seqnum))
					{
						foundNumber = true;
						break;
					}
					orderedList.Add(customProcess.seqnum);
				}
				if (foundNumber)
				{
					int newSequence = 0;
					foreach (var processItem in customProcesses)
					{
						SetDataObjectProperty(processItem.seqnum, newSequence, v => processItem.seqnum = v);
						newSequence++;
					}
				}
			}
		}

		/// <summary>Creates a new custom setting for the given script.
		/// </summary>
		/// <param name="scriptID">The script ID associated with the new custom setting.</param>
		public void CreateNewScriptCustomSetting(long scriptID)
		{
			var scriptSetting = CreateNewCustomSetting(CustomProcessSettings.ExecuteScript);
			SetDataObjectProperty(scriptSetting.unityscriptnum, scriptID, v => scriptSetting.unityscriptnum = v);
		}

		/// <summary>Removes the script setting.
		/// </summary>
		/// <param name="scriptID">The script ID being used by the StatusStep</param>
		public void RemoveScriptSetting(long scriptID)
		{
			var processes = GetCustomProcesses();
			var scriptSetting = processes.Where(proc => proc.processtype == (int) CustomProcessSettings.ExecuteScript && proc.unityscriptnum == scriptID).FirstOrDefault();
			if (scriptSetting != null)
			{
				// The row is kept with script 0 rather than removed, in the same way as when the
				// execute-script action is turned off.
				SetDataObjectProperty(scriptSetting.unityscriptnum, 0, v => scriptSetting.unityscriptnum = v);
			}
		}

		/// <summary>Overridden to clear the selected document type when it is removed from the step.
		/// </summary>
		/// <param name="documentType">The document type.</param>
		internal override void RemoveDocumentTypeFromStep(DocumentType documentType)
		{
			// The selection is cleared before the base removal runs, while SelectedDocumentType
			// can still find the type among the queue's assigned types.
			if (SelectedDocumentType == documentType)
			{
				SelectedDocumentType = null;
				IsChangeDocumentTypeSet = false;
			}
			base.RemoveDocumentTypeFromStep(documentType);
		}

		private void SetSelectedScripts()
		{
			var associatedScripts = GetCustomProcesses().Where(process => process.processtype == (int)ActionSettings.ExecuteScripts);
			foreach (var customScript in Scripts)
			{
				var isSelected = associatedScripts.Where(script => script.unityscriptnum == customScript.ScriptID).Any();
				customScript.IsSelected = isSelected;
			}
		}

		private FenteLor.sqbatchcustom CreateCopyOfCustomProcess(FenteLor.sqbatchcustom customProcess)
		{
			return new FenteLor.sqbatchcustom
			{
				queuenum = customProcess.queuenum,
				seqnum = customProcess.seqnum,
				processtype = customProcess.processtype,
				processconfig = customProcess.processconfig,
				processconfig2 = customProcess.processconfig2,
				flags = customProcess.flags,
				unityscriptnum = customProcess.unityscriptnum
			};
		}

		private IEnumerable<FenteLor.sqbatchcustom> GetCustomProcesses()
		{
			// Rows are scoped to this step by statusstepnum.
			return GetDataObjects<FenteLor.sqbatchcustom>().Where(match => match.statusstepnum == ID.DatabaseID);
		}

		private FenteLor.sqbatchcustom GetCustomSetting(CustomProcessSettings processType)
		{
			// Like GetCustomProcesses, this filters by statusstepnum. It returns the first row of
			// the given type among this step's rows.
			return GetCustomProcesses().FirstOrDefault(setting => setting.processtype == (int)processType);
		}

		private FenteLor.sqbatchcustom GetCustomSettingAndCreateNewIfDoesNotExist(CustomProcessSettings processType)
		{
			var customSetting = GetCustomSetting(processType);
			if (customSetting == null) { customSetting = CreateNewCustomSetting(processType); }
			return customSetting;
		}

		private FenteLor.sqbatchcustom CreateNewCustomSetting(CustomProcessSettings processType)
		{
			var customSetting = new FenteLor.sqbatchcustom
			{
				statusstepnum = ID.DatabaseID,
				processtype = (int)processType
			};
			var processes = GetCustomProcesses();
			// New rows go after the current highest seqnum, or 0 when the step has none. For
			// example, seqnums 0, 1 and 4 give 5.
			long nextSequence = 0;
			if (processes != null && processes.Count() > 0)
			{
				nextSequence = processes.Max(process => process.seqnum) + 1;
			}
			customSetting.seqnum = nextSequence;
			// queuenum is left at its default when the scan queue or its ID is not available.
			if (ScanProcess != null && ScanProcess.ScanQueue != null && ScanProcess.ScanQueue.ID != null)
			{
				customSetting.queuenum = ScanProcess.ScanQueue.ID.DatabaseID;
			}
			AddDataObject(customSetting);
			return customSetting;
		}

		#endregion
	}
}
