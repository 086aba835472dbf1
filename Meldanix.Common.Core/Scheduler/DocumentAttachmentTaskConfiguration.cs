/*
 * Keeps a bulk attachment task's scalar settings as named values in the base model, while its two
 * lists live in fields of their own. The element constructor builds both lists from the element
 * lists stored under their names, and the empty constructor starts both lists empty. ToElement
 * writes the current lists back under the same names before it returns the element. Call it before
 * the element is sent or stored; otherwise, a list replaced through its setter is missing from the
 * element.
 */
using System;
using Meldanix.Common.MedicalRecords;
using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>
    /// Settings of a bulk document attachment task: the document types it processes, their
    /// attachment jobs and how documents are attached. Kept as an element, as clients send it.
    /// </summary>
    public class DocumentAttachmentTaskConfiguration : ModelBase, ISchedulerTaskConfiguration, IProcessingDocumentTypeTaskConfiguration {
        /// <summary>
        /// Element names of the two lists; the constructor and ToElement must use the same names.
        /// </summary>
        private const string DocumentTypesName = "DocumentTypes";
        private const string DocumentAttachmentJobsName = "DocumentAttachmentJobs";

        /// <summary>
        /// Held outside the element; the setters may set them to null, and ToElement then writes
        /// null.
        /// </summary>
        private ProcessingDocumentTypeListModel _documentTypes;
        private DocumentAttachmentTaskJobListModel _documentAttachmentJobs;

        public DocumentAttachmentTaskConfiguration() {
            _documentTypes = new ProcessingDocumentTypeListModel();
            _documentAttachmentJobs = new DocumentAttachmentTaskJobListModel();
        }

        /// <summary>Settings sent by a client as an element.</summary>
        public DocumentAttachmentTaskConfiguration(Element element) : base(element) {
            _documentTypes = new ProcessingDocumentTypeListModel(GetValue<ElementList>(DocumentTypesName));
            _documentAttachmentJobs = new DocumentAttachmentTaskJobListModel(GetValue<ElementList>(DocumentAttachmentJobsName));
        }

        /// <summary>
        /// TaskID is a stored value like the bools and dates, unlike the two list properties.
        /// </summary>
        public long TaskID {
            get { return GetValue<long>("TaskID"); }
            set { SetValue("TaskID", value); }
        }

        public DocumentAttachmentJobAttachmentMode AttachmentMode {
            // Stored as a long: the setter converts with Convert.ToInt64 and the getter casts
            // back, so a stored number that matches no member still comes back as an unnamed mode
            // value.
            get { return (DocumentAttachmentJobAttachmentMode)GetValue<long>("AttachmentMode"); }
            set { SetValue("AttachmentMode", Convert.ToInt64(value)); }
        }

        public ProcessingDocumentTypeListModel DocumentTypes {
            get { return _documentTypes; }
            set { _documentTypes = value; }
        }

        public DocumentAttachmentTaskJobListModel DocumentAttachmentJobs {
            get { return _documentAttachmentJobs; }
            set { _documentAttachmentJobs = value; }
        }

        public bool UseInactiveIdentifiers {
            get { return GetValue<bool>("UseInactiveIdentifiers"); }
            set { SetValue("UseInactiveIdentifiers", value); }
        }

        public bool UseFromDate {
            get { return GetValue<bool>("UseFromDate"); }
            set { SetValue("UseFromDate", value); }
        }

        public bool UseToDate {
            get { return GetValue<bool>("UseToDate"); }
            set { SetValue("UseToDate", value); }
        }

        public bool PerformAFKSExpansion {
            get { return GetValue<bool>("PerformAFKSExpansion"); }
            set { SetValue("PerformAFKSExpansion", value); }
        }

        public DateTime FromDate {
            get { return GetValue<DateTime>("FromDate"); }
            set { SetValue("FromDate", value); }
        }

        public DateTime ToDate {
            get { return GetValue<DateTime>("ToDate"); }
            set { SetValue("ToDate", value); }
        }

        /// <summary>True when the settings were read for a task that already exists.</summary>
        public bool ExistingConfiguration {
            get { return GetValue<bool>("ExistingConfiguration"); }
            set { SetValue("ExistingConfiguration", value); }
        }

        public Element ToElement() {
            // A null list writes null under its name instead of leaving the earlier value in
            // place.
            SetValue(DocumentTypesName, _documentTypes == null ? null : _documentTypes.BackingElementList);
            SetValue(DocumentAttachmentJobsName, _documentAttachmentJobs == null ? null : _documentAttachmentJobs.BackingElementList);
            return BackingElement;
        }
    }
}
