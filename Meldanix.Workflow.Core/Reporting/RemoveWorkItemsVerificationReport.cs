/*
 * Builds a PDF verification report for a run that removes work items from a life cycle or a queue.
 * The constructor sets the title, fills the header with user name and data source, subscribes to
 * PreviewStoreReport and starts both result lists empty. The caller adds item descriptions to the
 * lists during the run. When the report is about to be stored, the handler adds start date and
 * elapsed time and always creates the configuration section. It adds the removed items and errors
 * sections only when their lists have entries.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Reporting;
using Meldanix.Core.Reporting.Sections;
using Meldanix.Localization;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Reporting
{
    /// <summary>
    /// Report for remove work items verification.
    /// </summary>
    [CLSCompliant(false)]
    public class RemoveWorkItemsVerificationReport : SectionReport
    {
        /// <summary>
        /// Both providers are resolved in the constructor, though each configuration lookup uses
        /// only one of them, chosen by IsLifeCycle.
        /// </summary>
        private readonly ILifeCycleProvider _lifeCycleProvider;
        private readonly IQueueProvider _queueProvider;
        
        private RemoveWorkItemsConfiguration _config;

        private NameValueListSection _header;
        private SimpleSection _removedItems;
        private SimpleSection _errors;
        private NameValueListSection _configSection;

        /// <summary>
        /// Constructor with arguments.
        /// </summary>
        /// <param name="session">ISession with access to the OnBase database.</param>
        /// <param name="config">Configuration object with selected life cycle/queue  and specific options.</param>
        public RemoveWorkItemsVerificationReport(ISession session, RemoveWorkItemsConfiguration config)
        : base(session, ReportFormat.Pdf)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);

            _lifeCycleProvider = ServiceProvider.GetRequiredService<ILifeCycleProvider>();
            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();

            _config = config;

            DescriptionValue = Strings.GetString("STR_OS_REMOVE_WORK_ITEMS_VERIFICATION_REPORT");
            
            _header = CreateSection<NameValueListSection>("header", DescriptionValue);
            SetHeaderAttributes();

            // Sections beyond the header are built in the handler, so the lists are read after the
            // caller has filled them.
            PreviewStoreReport += RemoveWorkItemsVerificationReport_PreviewStoreReport;

            RemovedItems = new List<string>();
            ItemsThatCouldNotBeRemoved = new List<string>();
        }

        #region Public properties

        /// <summary>
        /// List of work items that were removed.
        /// </summary>
        public List<string> RemovedItems { get; set; }

        /// <summary>
        /// List of items that could not be removed.
        /// </summary>
        public List<string> ItemsThatCouldNotBeRemoved { get; set; }

        #endregion

        private void SetHeaderAttributes()
        {
            _header.AddNewLabel(Strings.GetString("STR_OS_USER_NAME_COLON"), Session.User.Name);
            _header.AddNewLabel(Strings.GetString("STR_RC_DATA_SOURCE_COLON"), Session.DataSourceName);
        }

        private void RemoveWorkItemsVerificationReport_PreviewStoreReport(object sender, EventArgs args)
        {
            Guard.DoNotVerify(sender);
            Guard.DoNotVerify(args);

            // Timing values are read here, at store time, not at construction.
            _header.AddNewLabel(Strings.GetString("STR_OS_DATE_STARTED_COLON"), StartDate.ToString());
            _header.AddNewLabel(Strings.GetString("STR_OS_ELAPSED_TIME_COLON"), GetElapsedTime().ToString());

            CreateConfigurationSection();

            if (RemovedItems.Count > 0)
            {
                CreateItemsRemovedSection();
            }

            if (ItemsThatCouldNotBeRemoved.Count > 0)
            {
                CreateErrorsSection();
            }
        }

        private void CreateConfigurationSection()
        {
            _configSection = CreateSection<NameValueListSection>("config", Strings.GetString("STR_RC_CONFIGURATION"));

            // The same ID is read as a life cycle ID when IsLifeCycle is true and as a queue ID
            // otherwise. Each is looked up with its own provider in the session's data source.
            if (_config.IsLifeCycle)
            {
                _configSection.AddNewLabel(Strings.GetString("STR_OS_LIFECYCLE_COLON"),
                _lifeCycleProvider.GetLifeCycle(Session.DataSourceName, _config.LifeCycleOrQueueID).NameLocalized);
            }
            else
            {
                _configSection.AddNewLabel(Strings.GetString("STR_OS_QUEUE_COLON"),
                _queueProvider.GetQueue(Session.DataSourceName, _config.LifeCycleOrQueueID).NameLocalized);
            }

            // The load balancing option is always shown, as a localized yes or no.
            _configSection.AddNewLabel(Strings.GetString("STR_OS_REMOVE_LOAD_ASSIGNMENTS_COLON"),
            _config.RemoveLoadBalancing ? Strings.GetString("STR_RC_YES") : Strings.GetString("STR_RC_NO"));
        }

        private void CreateItemsRemovedSection()
        {
            _removedItems = CreateSection<SimpleSection>("removed items", Strings.GetString("STR_OS_REMOVED_ITEMS"));

            // Each removed item string is written as one line, in list order.
            foreach (string item in RemovedItems)
            {
                _removedItems.AddLine(item);
            }
        }

        private void CreateErrorsSection()
        {
            _errors = CreateSection<SimpleSection>("errors", Strings.GetString("STR_RC_ERRORS"));

            // Each failed item is wrapped in the same cannot-be-removed message.
            foreach (string item in ItemsThatCouldNotBeRemoved)
            {
                _errors.AddLine(Strings.GetString("STR_OS_ITEM_CANNOT_BE_REMOVED_PARAM", item));
            }
        }
    }
}
