using System;
using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>
    /// Settings of a relevant date task: the document types it processes, the date sources of
    /// each (ItemTypeXClinicalMetaData) and its saved jobs. Kept as an element, as clients send it.
    /// </summary>
    public class RelevantDateTaskConfiguration : ModelBase, ISchedulerTaskConfiguration {
        private const string DocumentTypesName = "DocumentTypes";
        private const string RelevantDateJobsName = "RelevantDateJobs";
        private const string ItemTypeXClinicalMetaDataName = "ItemTypeXClinicalMetaData";

        public RelevantDateTaskConfiguration() {
            DocumentTypes = new ProcessingDocumentTypeListModel();
            RelevantDateJobs = new RelevantDateJobListModel();
            ItemTypeXClinicalMetaData = new ItemTypeXClinicalMetaDataListModel();
        }

        /// <summary>Settings sent by a client as an element.</summary>
        public RelevantDateTaskConfiguration(Element element) : base(element) {
            DocumentTypes = new ProcessingDocumentTypeListModel(GetValue<ElementList>(DocumentTypesName));
            RelevantDateJobs = new RelevantDateJobListModel(GetValue<ElementList>(RelevantDateJobsName));
            ItemTypeXClinicalMetaData = new ItemTypeXClinicalMetaDataListModel(GetValue<ElementList>(ItemTypeXClinicalMetaDataName));
        }

        public long TaskID {
            get { return GetValue<long>("TaskID"); }
            set { SetValue("TaskID", value); }
        }

        public ProcessingDocumentTypeListModel DocumentTypes { get; set; }

        public RelevantDateJobListModel RelevantDateJobs { get; set; }

        public ItemTypeXClinicalMetaDataListModel ItemTypeXClinicalMetaData { get; set; }

        /// <summary>True when the settings were read for a task that already has saved jobs.</summary>
        public bool ExistingConfiguration {
            get { return GetValue<bool>("ExistingConfiguration"); }
            set { SetValue("ExistingConfiguration", value); }
        }

        public Element ToElement() {
            SetValue(DocumentTypesName, DocumentTypes == null ? null : DocumentTypes.BackingElementList);
            SetValue(RelevantDateJobsName, RelevantDateJobs == null ? null : RelevantDateJobs.BackingElementList);
            SetValue(ItemTypeXClinicalMetaDataName, ItemTypeXClinicalMetaData == null ? null : ItemTypeXClinicalMetaData.BackingElementList);
            return BackingElement;
        }
    }
}
