using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.OnBaseStudio;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Specific production step object to be used when StatusStepType = StatuStepType.Export.
    /// </summary>
    internal class ExportStatusStep : StatusStep
    {
        /// <summary>
        /// Default constructor to create a new export production step.
        /// </summary>
        /// <param name="baseStep">The base production step.</param>
        public ExportStatusStep(StatusStep baseStep)
            : base(baseStep)
        {
            // Links the base step to this export-specific object before the automate default below
            // is applied to it.
            baseStep.SpecificStep = this;
            // Export will automate the production step after successfull export, so set it by default.
            IsAutomateSet = true;
        }

        #region Public Properties
        /// <summary>
        /// Gets or sets a value indicating whether to send to scan queue.
        /// </summary>
        public bool IsSendToScanQueueSet
        {
            get { return Settings.ActionSettings.Contains((long)StepAction.SendToScanQueue); }

            set
            {
                SetDataObjectProperty(IsSendToScanQueueSet, value,
                    v => SetSetting(v, Settings.ActionSettings, (long)StepAction.SendToScanQueue),
                    nameof(IsSendToScanQueueSet));
            }
        }

        /// <summary>
        /// Gets or sets the selected scan queue.
        /// </summary>
        public ScanQueue SelectedScanQueue
        {
            get
            {
                if (Settings.MiscSettings.ContainsKey("ScanQueueID"))
                {
                    // Blocks the caller until the scan queue list has loaded, and the list is
                    // fetched again on every read; returns null when the stored ID matches no
                    // queue.
                    return AsyncUtils.RunSynchronously(() => GetScanQueuesAsync()).FirstOrDefault(
                        match => match.DatabaseID == (long)Settings.MiscSettings["ScanQueueID"]);
                }
              
                // With no stored ID, no queue is selected.
                return null;
            }

            set
            {
                // A missing ID counts as 0 for the comparison; value is dereferenced, so assigning
                // null throws.
                SetDataObjectProperty(Settings.MiscSettings.ContainsKey("ScanQueueID") ? (long)Settings.MiscSettings["ScanQueueID"] : 0,
                    value.DatabaseID,
                    v => Settings.MiscSettings["ScanQueueID"] = v,
                    nameof(SelectedScanQueue));
            }
        }

        /// <summary>
        /// Gets or sets the selected next production step to step into.
        /// </summary>
        public StatusStep SelectedStatusStep
        {
            get
            {
                if (Settings.MiscSettings.ContainsKey("StatusStepID"))
                {
                    // The next step is looked up inside the selected queue, so without a
                    // resolvable queue there is no step, even when an ID is stored.
                    if (SelectedScanQueue == null)
                    {
                        return null;
                    }

                    return SelectedScanQueue.ActiveProcessStatusSteps.FirstOrDefault(
                        step => step.DatabaseID == (long)Settings.MiscSettings["StatusStepID"]);
                }

                return null;
            }

            set
            {
                // Null is stored as -1, and a missing key also reads as -1, so clearing an unset
                // selection counts as no change.
                SetDataObjectProperty(Settings.MiscSettings.ContainsKey("StatusStepID") ? (long)Settings.MiscSettings["StatusStepID"] : -1,
                    value != null ? value.DatabaseID : -1,
                    v => Settings.MiscSettings["StatusStepID"] = v,
                    nameof(SelectedStatusStep));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to delete system documents.
        /// </summary>
        public bool IsDeleteSystemDocumentsSet
        {
            get { return Settings.ActionSettings.Contains((long)StepAction.DeleteSystemDocuments); }

            set
            {
                SetDataObjectProperty(IsDeleteSystemDocumentsSet, value,
                    v => SetSetting(v, Settings.ActionSettings, (long)StepAction.DeleteSystemDocuments),
                    nameof(IsDeleteSystemDocumentsSet));
            }
        }
        #endregion
    }
}
