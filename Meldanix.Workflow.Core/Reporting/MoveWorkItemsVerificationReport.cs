/*
 * Builds a PDF verification report for a run that adds or moves work items between two queues. The
 * constructor picks the add or move title, creates the header with user name and data source,
 * subscribes to PreviewStoreReport and starts every result list empty. The caller fills the public
 * lists during the run. When the report is about to be stored, the handler adds start date and
 * elapsed time to the header and creates the configuration section. It then adds the moved items,
 * load balancing and errors sections, each only if its lists hold entries.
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
    /// Report for move/add work items verification.
    /// </summary>
    [CLSCompliant(false)]
    public class MoveWorkItemsVerificationReport : SectionReport
    {
        /// <summary>
        /// Resolved once in the constructor and used to turn the configured source and destination
        /// queue IDs into localized names.
        /// </summary>
        private readonly IQueueProvider _queueProvider;
        
        /// <summary>
        /// Supplies the queue IDs and options shown in the configuration section. Its AddWorkItems
        /// flag also switches the title, a caption and two error messages between add and move
        /// wording.
        /// </summary>
        private AddMoveWorkItemsConfiguration _config;

        private NameValueListSection _header;
        private NameValueListSection _configSection;
        private SimpleSection _movedItems;
        private SimpleSection _errors;
        private SimpleSection _loadBalancing;

        /// <summary>
        /// Constructor with arguments.
        /// </summary>
        /// <param name="session">ISession with access to the OnBase database.</param>
        /// <param name="config">Configuration object with selected queues and specific options.</param>
        public MoveWorkItemsVerificationReport(ISession session, AddMoveWorkItemsConfiguration config)
        : base(session, ReportFormat.Pdf)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);

            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();

            _config = config;

            // The same title becomes the header section's caption.
            DescriptionValue = _config.AddWorkItems ? Strings.GetString("STR_OS_ADD_WORK_ITEMS_VERIFICATION_REPORT") :
                Strings.GetString("STR_OS_MOVE_WORK_ITEMS_VERIFICATION_REPORT");
            
            _header = CreateSection<NameValueListSection>("header", DescriptionValue);
            SetHeaderAttributes();

            // Only the header is built here; all other sections are built in the handler. That way
            // the lists the caller fills after construction are read when the report is stored.
            PreviewStoreReport += MoveWorkItemsVerificationReport_PreviewStoreReport;

            // Every list starts empty, so a category that never receives an entry produces no
            // section.
            MovedItems = new List<string>();
            ItemsAlreadyInLifeCycle = new List<string>();
            InactiveItems = new List<string>();
            ItemsThatCouldNotBeRemoved = new List<string>();
            ItemsWithChildren = new List<string>();
            GeneralFailureItems = new List<string>();
            LBAssignmentsCopied = new List<KeyValuePair<long, string>>();
            LBAssignmentsNotCopied = new List<KeyValuePair<long, string>>();
            KeywordsCopied = new List<Tuple<long, long, string, string>>();
            KeywordsNotCopied = new List<Tuple<long, long, string, string>>();
        }

        #region Public properties

        /// <summary>
        /// List of work items that were moved or added in the process.
        /// </summary>
        public List<string> MovedItems { get; set; }

        /// <summary>
        /// List of work items that were not added because they exist into life cycle.
        /// </summary>
        public List<string> ItemsAlreadyInLifeCycle { get; set; }

        /// <summary>
        /// List of work items that were not added because were inactive.
        /// </summary>
        public List<string> InactiveItems { get; set; }

        /// <summary>
        /// List of work items that had errors occurred.
        /// </summary>
        public List<string> GeneralFailureItems { get; set; }

        /// <summary>
        /// List of items that could not be removed from the source queue.
        /// </summary>
        public List<string> ItemsThatCouldNotBeRemoved { get; set; }

        /// <summary>
        /// List of parent items that were moved without its child documents.
        /// </summary>
        public List<string> ItemsWithChildren { get; set; }

        /// <summary>
        /// List of Load Balancing assignments copied.
        /// </summary>
        public List<KeyValuePair<long, string>> LBAssignmentsCopied { get; set; }

        /// <summary>
        /// List of Load Balancing assignments copy failed of failed attempts.
        /// </summary>
        public List<KeyValuePair<long, string>> LBAssignmentsNotCopied { get; set; }

        /// <summary>
        /// List of Load Balancing keywords copied.
        /// </summary>
        public List<Tuple<long, long, string, string>> KeywordsCopied { get; set; }

        /// <summary>
        /// List of LB keywords copy failed of failed attempt.
        /// </summary>
        public List<Tuple<long, long, string, string>> KeywordsNotCopied { get; set; }

        #endregion

        private void SetHeaderAttributes()
        {
            _header.AddNewLabel(Strings.GetString("STR_OS_USER_NAME_COLON"), Session.User.Name);
            _header.AddNewLabel(Strings.GetString("STR_RC_DATA_SOURCE_COLON"), Session.DataSourceName);
        }

        private void MoveWorkItemsVerificationReport_PreviewStoreReport(object sender, EventArgs args)
        {
            Guard.DoNotVerify(sender);
            Guard.DoNotVerify(args);

            // Start date and elapsed time are read when the report is being stored, after the run,
            // rather than at construction in SetHeaderAttributes.
            _header.AddNewLabel(Strings.GetString("STR_OS_DATE_STARTED_COLON"), StartDate.ToString());
            _header.AddNewLabel(Strings.GetString("STR_OS_ELAPSED_TIME_COLON"), GetElapsedTime().ToString());

            // The configuration section is always created. The other sections follow in this order
            // and are skipped when their lists are empty.
            CreateConfigurationSection();

            if (MovedItems.Count > 0)
            {
                CreateMovedItemsSection();
            }

            // One section covers both assignment and keyword results, so any of these four lists
            // being non-empty creates it.
            if (LBAssignmentsCopied.Count > 0 || LBAssignmentsNotCopied.Count > 0 || KeywordsCopied.Count > 0 ||
            KeywordsNotCopied.Count > 0)
            {
                CreateLoadBalancingSection();
            }

            // All five failure lists share the errors section.
            if (ItemsAlreadyInLifeCycle.Count > 0 || InactiveItems.Count > 0 || ItemsThatCouldNotBeRemoved.Count > 0 ||
            ItemsWithChildren.Count > 0 || GeneralFailureItems.Count > 0)
            {
                CreateErrorsSection();
            }
        }

        private void CreateConfigurationSection()
        {
            _configSection = CreateSection<NameValueListSection>("config", Strings.GetString("STR_RC_CONFIGURATION"));
            // Both queue names are looked up by ID in the session's data source.
            _configSection.AddNewLabel(Strings.GetString("STR_OS_SOURCE_QUEUE_COLON"),
            _queueProvider.GetQueue(Session.DataSourceName, _config.SourceQueueID).NameLocalized);
            _configSection.AddNewLabel(Strings.GetString("STR_OS_DESTINATION_QUEUE_COLON"),
            _queueProvider.GetQueue(Session.DataSourceName, _config.DestinationQueueID).NameLocalized);

            // An option value not matched below leaves lbConfig null, and the load balancing row
            // is then left out.
            string lbConfig = null;
            switch (_config.LoadBalancingSelection)
            {
                case LoadBalancingOptions.CopyNewAssignments:
                    lbConfig = Strings.GetString("STR_RC_OS_LB_NEW_ASSIGNMENTS");
                    break;

                case LoadBalancingOptions.CopyCommonAssignments:
                    lbConfig = Strings.GetString("STR_OS_LB_COPY_COMMON_ASSIGNMENTS");
                    break;

                case LoadBalancingOptions.CopyAllAssignments:
                    lbConfig = Strings.GetString("STR_OS_LB_COPY_NEW_ASSIGNMENTS");
                    break;

                case LoadBalancingOptions.Unassigned:
                    lbConfig = Strings.GetString("STR_RC_UNASSIGNED");
                    break;
            }

            if (!string.IsNullOrWhiteSpace(lbConfig))
            {
                _configSection.AddNewLabel(Strings.GetString("STR_RC_OS_LOAD_BALANCING_COLON"), lbConfig);
            }

            string ownershipConfig = null;
            // Likewise, an ownership option other than Remove or Copy adds no ownership row.
            switch (_config.OwnershipSelection)
            {
                case OwnershipOptions.Remove:
                    ownershipConfig = Strings.GetString("STR_RC_WF_REMOVE_OWNERSHIP");
                    break;

                case OwnershipOptions.Copy:
                    ownershipConfig = Strings.GetString("STR_OS_COPY_OWNERSHIP");
                    break;
            }

            if (!string.IsNullOrWhiteSpace(ownershipConfig))
            {
                _configSection.AddNewLabel(Strings.GetString("STR_OS_OWNERSHIP_COLON"), ownershipConfig);
            }

            // The three boolean options are always shown, as a localized yes or no.
            _configSection.AddNewLabel(Strings.GetString("STR_OS_EXECUTE_SYSTEM_WORK_COLON"),
            _config.ExecuteSystemWork ? Strings.GetString("STR_RC_YES") : Strings.GetString("STR_RC_NO"));
            _configSection.AddNewLabel(Strings.GetString("STR_OS_SAME_ENTRY_TO_QUEUE_DATE_COLON"),
            _config.SameEntryToQueueDate ? Strings.GetString("STR_RC_YES") : Strings.GetString("STR_RC_NO"));
            _configSection.AddNewLabel(Strings.GetString("STR_RC_INCLUDE_PERSIST_PROPERTIES"),
            _config.IncludePersistentProperties ? Strings.GetString("STR_RC_YES") :
            Strings.GetString("STR_RC_NO"));
        }

        private void CreateMovedItemsSection()
        {
            // The caption follows the add or move wording chosen by AddWorkItems.
            _movedItems = CreateSection<SimpleSection>("moved items", _config.AddWorkItems ? Strings.GetString("STR_OS_ITEMS_ADDED") :
            Strings.GetString("STR_OS_ITEMS_MOVED"));

            foreach (string item in MovedItems)
            {
                _movedItems.AddLine(item);
            }
        }

        private void CreateLoadBalancingSection()
        {
            _loadBalancing = CreateSection<SimpleSection>("loadbalancing", Strings.GetString("STR_LOADBALANCING"));

            // Each assignment line is formatted from the pair's numeric key and its text.
            foreach (KeyValuePair<long, string> assignment in LBAssignmentsCopied)
            {
                _loadBalancing.AddLine(Strings.GetString("STR_OS_LB_ASSIGNMENT_COPIED_PARAMS", assignment.Key, assignment.Value));
            }

            foreach (KeyValuePair<long, string> assignment in LBAssignmentsNotCopied)
            {
                _loadBalancing.AddLine(Strings.GetString("STR_OS_LB_ASSIGNMENT_NOT_COPIED_PARAMS", assignment.Key, assignment.Value));
            }

            // Tuples are deconstructed as type ID, record number, keyword name and value, but the
            // format string receives the keyword name first.
            foreach ((long keywordTypeId, long keywordRecordNumber, string keyword, string keywordValue) in KeywordsCopied)
            {
                _loadBalancing.AddLine(Strings.GetString("STR_OS_LB_KEYWORD_COPIED", keyword, keywordTypeId,
                                                     keywordRecordNumber, keywordValue));
            }

            foreach ((long keywordTypeId, long keywordRecordNumber, string keyword, string keywordValue) in KeywordsNotCopied)
            {
                _loadBalancing.AddLine(Strings.GetString("STR_OS_LB_KEYWORDS_NOT_COPIED_PARAMS", keyword, keywordTypeId,
                                                     keywordRecordNumber, keywordValue));
            }
        }

        private void CreateErrorsSection()
        {
            _errors = CreateSection<SimpleSection>("errors", Strings.GetString("STR_RC_ERRORS"));

            // Items already in the life cycle and inactive items get add or move wording; the
            // remaining three lists use one message each.
            foreach (string item in ItemsAlreadyInLifeCycle)
            {
                _errors.AddLine(_config.AddWorkItems ? Strings.GetString("STR_RC_OS_ITEM_ALREADY_IN_LIFECYCLE_ERROR_ADDED_PARAMS", item) :
                Strings.GetString("STR_OS_ITEM_ALREADY_IN_LIFECYCLE_ERROR_MOVED_PARAM", item));
            }

            foreach (string item in InactiveItems)
            {
                _errors.AddLine(_config.AddWorkItems ? Strings.GetString("STR_OS_ITEM_INACTIVE_ERROR_ADDED_PARAM", item) :
                Strings.GetString("STR_OS_ITEM_INACTIVE_ERROR_MOVED_PARAM", item));
            }

            foreach (string item in ItemsThatCouldNotBeRemoved)
            {
                _errors.AddLine(Strings.GetString("STR_OS_ITEM_CANNOT_BE_REMOVED_SOURCE_QUEUE_PARAM", item));
            }

            foreach (string item in ItemsWithChildren)
            {
                _errors.AddLine(Strings.GetString("STR_RC_PARENT_ITEM_ERROR_MOVED_PARAM", item));
            }

            foreach (string item in GeneralFailureItems)
            {
                _errors.AddLine(Strings.GetString("STR_OS_ADD_MOVE_GENERAL_ERROR_PARAM", item));
            }
        }
    }
}
