/*
 * Wraps a FenteLor.amagendadoclog row as a typed log entry that links a meeting, a stored document
 * and how that document was generated. Each property reads or writes one field of the wrapped data
 * object directly, with no checks or conversion except for the enum.
 */
namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class AgendaDocumentLogEntry : Meldanix.Data.Legacy.CoreDataObjectContainerDataSourceBased<FenteLor.amagendadoclog>
    {
        public AgendaDocumentLogEntry()
        {
        }

        public AgendaDocumentLogEntry(FenteLor.amagendadoclog entry) : base(entry)
        {
        }

        public long AgendaDocLogID
        {
            get { return dataObject.agendadoclognum; }
            set { dataObject.agendadoclognum = value; }
        }

        public long MeetingId
        {
            get { return dataObject.ammeetingnum; }
            set { dataObject.ammeetingnum = value; }
        }

        public System.DateTime DateStored
        {
            get { return dataObject.datestored; }
            set { dataObject.datestored = value; }
        }

        public Meldanix.Applications.AgendaMinutes.Common.DocGenType DocumentGenerationType
        {
            // The stored long is narrowed to int before the enum cast, so in the default unchecked
            // context a value outside the int range wraps. A number with no named DocGenType
            // member still comes back as an unnamed enum value.
            get { return (Meldanix.Applications.AgendaMinutes.Common.DocGenType)(int)dataObject.docgentype; }
            set { dataObject.docgentype = (long)(int)value; }
        }

        public long DocumentId
        {
            get { return dataObject.itemnum; }
            set { dataObject.itemnum = value; }
        }
    }
}
