using System;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>
    /// A document generated for a meeting (an amagendadoclog row): the stored document, the
    /// meeting, what kind of document was generated (DocumentGenerationTypes) and when.
    /// </summary>
    public class MeetingDocument : AmModelBase {
        /// <summary>The entity type (table) meeting documents are stored in.</summary>
        public const string EntityName = "amagendadoclog";

        public MeetingDocument() {
        }

        public MeetingDocument(Element element) {
            SetBackingElement(element);
        }

        public override string TableName {
            get { return EntityName; }
        }

        protected override string IdColumn {
            get { return "agendadoclognum"; }
        }

        public long DocumentId {
            get { return BackingElement.GetRequestProperty("itemnum", 0L); }
            set { BackingElement.SetProperty("itemnum", value); }
        }
        public long MeetingId {
            get { return BackingElement.GetRequestProperty("ammeetingnum", 0L); }
            set { BackingElement.SetProperty("ammeetingnum", value); }
        }
        public long DocGenType {
            get { return BackingElement.GetRequestProperty("docgentype", 0L); }
            set { BackingElement.SetProperty("docgentype", value); }
        }
        public DateTime DateStored {
            get { return BackingElement.GetRequestProperty("datestored", DateTime.MinValue); }
            set { BackingElement.SetProperty("datestored", value); }
        }
    }
}
