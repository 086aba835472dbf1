using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{

    /// <summary>
    /// Represents an asynchronous print job on the system.
    /// </summary>
    public class RenderJob : CoreDataObjectContainerDataSourceBased<rrjob>, IDataIndexedById, IDataIndexedByName
    {
        #region Constants

        private const long JOB_TYPE = 1L;
        private const long ARCHIVE_JOB_TYPE = 12; 
        private const long PRINT_STATEMENT = 0x40000L;      // Prinout as a network report

        #endregion Constants

        #region Private Variables

        requesttable _dataObject2 = new requesttable();
        List<long> _docIDs = new List<Int64>();

        #endregion Private Variables

        #region Constructors

        /// <summary>
        /// Requires a print queue and a positive statement type. Construction writes to the data
        /// source right away, so these checks must come before it.
        /// </summary>
        internal static RenderJob CreatePrintJob(RenderRequest printRequest)
        {
            if (printRequest.PrintQueue == null)
                throw new InvalidOperationException("Print Queue not set on the Print Request");

            if (printRequest.StatementType <= 0)
                throw new InvalidOperationException("Statement Type not set on the Print Request");

            return new RenderJob(printRequest);
        }
        /// <summary>
        /// Obsolete constructor.
        /// </summary>
        [Obsolete("Do not use.", true)]
        public RenderJob()
        {

        }
        private RenderJob(RenderRequest printRequest)
        {
            _dataObject2 = new requesttable();
            _docIDs = new List<long>();

            this.DataSourceName = printRequest.Session.DataSourceName;

            var service = PrintJobDataAccessRegistry.Instance.GetService();
            var dataAccess = service.Create(this.DataSourceName);
            // The job number comes from the data access layer and is copied onto the request rows,
            // which link each batch back to this job.
            this.dataObject.jobnum = dataAccess.GeneratePrintJobNumber();
            this.dataObject.daterequested = DataSource.GetDataSourceTime(this.DataSourceName);
            this.dataObject.datecompleted = DataSource.GetDataSourceTime(this.DataSourceName);
            this.dataObject.jobdescription = printRequest.Name;
            this.dataObject.jobqueuenum = printRequest.PrintQueueID;
            this.dataObject.statementnum = printRequest.StatementType;
            this.dataObject.distprocessnum = printRequest.DistributionProcess;
            // The second queue is only recorded on the print job when separate jobs are requested
            // and a distribution queue exists.
            if (printRequest.DistributionPrintQueue != null && Convert.ToBoolean(printRequest.SeparateJobs))
            {
                dataObject.jobqueuenum2 = printRequest.DistributionPrintQueueID;
            }
            this.dataObject.stmtdelivinfonum = printRequest.DeliveryInfoNum;
            this.dataObject.usernum = printRequest.Session.User.ID;
            this.dataObject.jobtype = JOB_TYPE;
            this.dataObject.jobparams = (long)JobParameters.User;
            this.dataObject.fromcolumn = 0;
            this.dataObject.tocolumn = 0;
            this.dataObject.docrevnum = printRequest.RevisionID;
            this.dataObject.procstat = 0;
            // keycount on the job row is the total number of documents. Each request row's
            // keycount is only its own batch size, at most thirty.
            this.dataObject.keycount = printRequest.DocumentIDs.Count;

            _dataObject2.jobqueuenum = printRequest.PrintQueueID;
            _dataObject2.jobnum = this.dataObject.jobnum;
            _dataObject2.jobtype = JOB_TYPE;

            _docIDs = printRequest.DocumentIDs;

            long flg = 0;
            // PRINT_STATEMENT has the same bit value as PrintFlags.Statement. Every job created
            // here is therefore flagged as a statement printout.
            flg = flg.SetFlag(PRINT_STATEMENT, true);
            if (printRequest.SingleJob) flg = flg.SetFlag(PrintFlags.SingleJob, true);

            _dataObject2.fromcolumn = printRequest.PageStart;
            _dataObject2.tocolumn = printRequest.PageEnd;
            _dataObject2.setparam = flg;

            // The first Save stores the print job (JOB_TYPE) and its request rows. The fields that
            // follow are then overwritten in place, so the second Save can store a separate
            // archive job.
            this.Save();
            // To support the "Print as Archive" function.
            if (Convert.ToBoolean(printRequest.SeparateJobs))
            {
                this.DataSourceName = printRequest.Session.DataSourceName;
                // The archive job gets its own job number. The request rows take that number at
                // the assignment further down, so their batches attach to the archive job and not
                // the print job.
                this.dataObject.jobnum = dataAccess.GeneratePrintJobNumber();
                this.dataObject.daterequested = DataSource.GetDataSourceTime(this.DataSourceName);
                this.dataObject.datecompleted = DataSource.GetDataSourceTime(this.DataSourceName);
                this.dataObject.jobdescription = printRequest.Name;
                this.dataObject.jobqueuenum = printRequest.PrintQueueID;
                this.dataObject.statementnum = printRequest.StatementType;
                this.dataObject.distprocessnum = printRequest.DistributionProcess;
                this.dataObject.stmtdelivinfonum = printRequest.DeliveryInfoNum;
                this.dataObject.usernum = printRequest.Session.User.ID;
                this.dataObject.jobtype = ARCHIVE_JOB_TYPE;
                this.dataObject.jobparams = (long)JobParameters.User;
                this.dataObject.fromcolumn = 0;
                this.dataObject.tocolumn = 0;
                this.dataObject.docrevnum = printRequest.RevisionID;
                this.dataObject.procstat = 0;
                this.dataObject.keycount = printRequest.DocumentIDs.Count;
                // When a distribution queue is set, the archive job and its request rows go to
                // that queue and jobqueuenum2 is cleared. Otherwise they stay on the primary print
                // queue.
                if (printRequest.DistributionPrintQueue != null && printRequest.DistributionPrintQueueID != 0)
                {
                    dataObject.jobqueuenum = printRequest.DistributionPrintQueueID;
                    dataObject.jobqueuenum2 = 0; // In OnBase, This is set to 0. 
                    _dataObject2.jobqueuenum = printRequest.DistributionPrintQueueID;
                }
                else
                {
                    _dataObject2.jobqueuenum = printRequest.PrintQueueID;
                }
                _dataObject2.jobnum = this.dataObject.jobnum;
                _dataObject2.jobtype = ARCHIVE_JOB_TYPE;

                _docIDs = printRequest.DocumentIDs;

                flg = 0;
                flg = flg.SetFlag(PRINT_STATEMENT, true);
                if (printRequest.SingleJob) flg = flg.SetFlag(PrintFlags.SingleJob, true);

                _dataObject2.fromcolumn = printRequest.PageStart;
                _dataObject2.tocolumn = printRequest.PageEnd;
                _dataObject2.setparam = flg;

                this.Save();
            }
        }

        private void Save()
        {
            var service = PrintJobDataAccessRegistry.Instance.GetService();
            var dataAccess = service.Create(this.DataSourceName);
            dataAccess.Insert(this);

            // insert the indexes
            long inserts = (_docIDs.Count + 29) / 30;
            long pos = 0;
            long docs = _docIDs.Count;
            for (var j = 0; j < inserts; j++)
            {
                // The same request row object is reused for every batch, so only seqnum (starting
                // at 1), keycount and the key columns change between inserts.
                _dataObject2.seqnum = j + 1;
                // The last batch takes whatever is left. With 65 documents, docs goes 65, 35, 5,
                // so keycount is 30, 30, 5.
                _dataObject2.keycount = (docs > 30 ? 30 : docs);
                docs = docs - _dataObject2.keycount;

                for (var i = 0; i < _dataObject2.keycount; i++)
                {
                    // pos runs across all batches, so document IDs are written in list order with
                    // no gaps or repeats.
                    setKeynumCol(i + 1, _docIDs[(int)pos]); pos++;
                }
                dataAccess.Insert(_dataObject2);

                // if more inserts required, blank out keynums
                if (j + 1 < inserts)
                    for (var i = 0; i < _dataObject2.keycount; i++)
                        setKeynumCol(i + 1, 0);
            }
        }

        /// <summary>
        /// Maps a 1-based column number (1 to 30) onto keynum1..keynum30 of the request row. Any
        /// value outside that range is silently ignored.
        /// </summary>
        private void setKeynumCol(long columnID, long value)
        {
            long i;
            // 1 - 30
            if ((i = columnID - 1) >= 0 && i <= 29)
                switch (i)
                {
                    case 0: _dataObject2.keynum1 = value; break;
                    case 1: _dataObject2.keynum2 = value; break;
                    case 2: _dataObject2.keynum3 = value; break;
                    case 3: _dataObject2.keynum4 = value; break;
                    case 4: _dataObject2.keynum5 = value; break;
                    case 5: _dataObject2.keynum6 = value; break;
                    case 6: _dataObject2.keynum7 = value; break;
                    case 7: _dataObject2.keynum8 = value; break;
                    case 8: _dataObject2.keynum9 = value; break;
                    case 9: _dataObject2.keynum10 = value; break;
                    case 10: _dataObject2.keynum11 = value; break;
                    case 11: _dataObject2.keynum12 = value; break;
                    case 12: _dataObject2.keynum13 = value; break;
                    case 13: _dataObject2.keynum14 = value; break;
                    case 14: _dataObject2.keynum15 = value; break;
                    case 15: _dataObject2.keynum16 = value; break;
                    case 16: _dataObject2.keynum17 = value; break;
                    case 17: _dataObject2.keynum18 = value; break;
                    case 18: _dataObject2.keynum19 = value; break;
                    case 19: _dataObject2.keynum20 = value; break;
                    case 20: _dataObject2.keynum21 = value; break;
                    case 21: _dataObject2.keynum22 = value; break;
                    case 22: _dataObject2.keynum23 = value; break;
                    case 23: _dataObject2.keynum24 = value; break;
                    case 24: _dataObject2.keynum25 = value; break;
                    case 25: _dataObject2.keynum26 = value; break;
                    case 26: _dataObject2.keynum27 = value; break;
                    case 27: _dataObject2.keynum28 = value; break;
                    case 28: _dataObject2.keynum29 = value; break;
                    case 29: _dataObject2.keynum30 = value; break;
                }
        }
        #endregion Constructors

        #region Public Properties

        [Flags]
        private enum PrintFlags : long
        {
            Overlay = 0x00000001,
            SelectedText = 0x00000002,         // vs SelectedPages
            SelectedPages = 0x00000004,        // vs All
            FaxCompatible = 0x00000008,
            AllRevisions = 0x00000010,
            SpecificRevision = 0x00000020,     // vs Latest
            Color = 0x00000200,
            Landscape = 0x00001000,
            External = 0x00002000,
            SoftwareRotation = 0x00004000,
            Border = 0x00010000,
            DocMargins = 0x00020000,
            Statement = 0x00040000,                 // Printout as a network report (can't print annotations or document headers)
            EmulatedDuplex = 0x00080000,
            OverlayDocument = 0x00100000,           // Print w/ an Overlay as a page. Implies we won't print an overlay on the document
            SingleJob = 0x00200000,      // When unchecked mutliple docs are appended to create an archive job
            ReserveJob = 0x00400000,
            ContinuousFlow = 0x00800000,     // Prints continuous flow versus page automatic, only used in MDD printing
            UseHeader = 0x01000000,   // a Document header or label was assigned
            PageInHeader = 0x02000000,   // Page number is assigned to the header
            DateInHeader = 0x04000000,   // Today's date is in the header
            NoteWindowOnDocument = 0x08000000, // show note window of each doc in print out
            HeaderOnTop = 0x10000000,    // Keyword header document will be sent out on top of original document
            NotesAfterDocument = 0x20000000, // switch print out notes after the doc instead of before
            IgnoreStoredRotation = 0x40000000, // Ignore the stored rotation and print the document as it would appear normally without rotation
            AnnotationOnDocument = -0x80000000, // annotation on document
        }
        /// <summary>
        /// The ID of this print job.
        /// </summary>
        public long ID
        {
            get { return this.dataObject.jobnum; }
            internal set { this.dataObject.jobnum = value; }
        }
        /// <summary>
        /// The name of this print job.
        /// </summary>
        public string Name
        {
            get { return this.dataObject.jobdescription; }
            internal set { this.dataObject.jobdescription = value; }
        }
        /// <summary>
        /// The date on which this print job was completed.
        /// </summary>
        public DateTime CompletedDate
        {
            get { return this.dataObject.datecompleted; }
        }
        /// <summary>
        /// The number of documents in this print job.
        /// </summary>
        public long DocumentCount
        {
            get { return this.dataObject.keycount; }
        }
        /// <summary>
        /// The ID of the print format used for this print job.
        /// </summary>
        public long PrintFormatID
        {
            get { return this.dataObject.printformatnum; }
        }
        /// <summary>
        /// The ID of the print queue which contains this print job.
        /// </summary>
        public long PrintQueueID
        {
            get { return this.dataObject.jobqueuenum; }
        }
        /// <summary>
        /// The date on which this print job was requested.
        /// </summary>
        public DateTime RequestDate
        {
            get { return this.dataObject.daterequested; }
        }
        /// <summary>
        /// The number of copies requested for this print job.
        /// </summary>
        public long NumberOfCopies
        {
            get { return this.dataObject.numbercopies; }
        }
        /// <summary>
        /// The document revision ID for a job when the user selects to print a
        /// specific document revision.
        /// </summary>
        /// <remarks>
        /// The revision ID is not zero only when SpecificRevision = True. When
        /// SpecificRevision = False and AllRevisions = False, the revision ID is zero.
        /// </remarks>
        public long RevisionID
        {
            get { return this.dataObject.docrevnum; }
        }
        /// <summary>
        /// The status of this print job.
        /// </summary>
        public long Status
        {
            get { return this.dataObject.procstat; }
        }
        /// <summary>
        /// The ID of the user who requested this print job.
        /// </summary>
        public long UserID
        {
            get
            {
                return this.dataObject.usernum;
            }
        }

        /// <summary>
        /// Gets a value indicating whether jobs with multiple documents will be printed separately or continuously with no separation.
        /// </summary>
        public bool ContinuousFlow
        {
            // Same bit as PrintFlags.ContinuousFlow. The flag getters read the request row's
            // setparam, not the job row.
            get { return (_dataObject2.setparam & 0x00800000) != 0; }
        }

        /// <summary>
        /// Contains a list of the Document IDs in the print job.
        /// </summary>
        public List<long> DocumentIDs
        {
            get { return _docIDs; }
        }
        /// <summary>
        /// Gets a value indicating whether print job is FAX compatible.
        /// </summary>
        public bool FaxCompatible
        {
            get { return (_dataObject2.setparam & 0x00000008) != 0; }
        }
        /// <summary>
        /// Gets a value indicating if annotations should be printed on the documents.
        /// </summary>
        public bool PrintAnnotationOnDocument
        {
            // AnnotationOnDocument is the top bit of the low 32, written as a negative long
            // because the enum's underlying type is long.
            get { return ((long)_dataObject2.setparam).IsFlagSet(PrintFlags.AnnotationOnDocument); }
        }
        /// <summary>
        /// Gets a value indicating whether print notes on document.
        /// </summary>
        public bool PrintNoteWindowOnDocument
        {
            get { return (_dataObject2.setparam & 0x08000000) != 0; }
        }
        /// <summary>
        /// Gets a value indicating whether print notes text after document (fax cover sheet specific).
        /// </summary>
        public bool PrintNoteTextAfterDocument
        {
            get { return (_dataObject2.setparam & 0x20000000) != 0; }
        }
        /// <summary>
        /// Replaces the request row that every flag and page-range getter reads from.
        /// </summary>
        internal requesttable RequestTable
        {
            set { _dataObject2 = value; }
        }
        /// <summary>
        /// Gets a value indicating whether jobs with multiple documents will be printed separately or continuously with no separation.
        /// </summary>
        public bool SingleJob
        {
            // 2097152 is 0x00200000, the PrintFlags.SingleJob bit. 4096 below is 0x1000, the
            // Landscape bit.
            get { return (_dataObject2.setparam & 2097152) != 0; }
        }

        /// <summary>
        /// Gets a value indicating whether orientation is landscape.
        /// </summary>
        public bool LandScapeOrientation
        {
            get { return (_dataObject2.setparam & 4096) != 0; }
        }
        /// <summary>
        /// Gets the print range (all, range or selected)
        /// </summary>
        public string PrintRange
        {
            get
            {
                long printRange = _dataObject2.setparam;
                string range = "all";

                // SelectedText takes priority over SelectedPages. When neither bit is set, the
                // range is "all".
                if ((printRange & 0x0002) != 0)
                    range = "selected";
                else if ((printRange & 0x0004) != 0)
                    range = "range";

                return range;
            }
        }
        /// <summary>
        /// Gets the page start value.
        /// </summary>
        public long PageStart
        {
            get { return _dataObject2.fromcolumn; }
        }
        /// <summary>
        /// Gets the page end value.
        /// </summary>
        public long PageEnd
        {
            get { return _dataObject2.tocolumn; }
        }
        /// <summary>
        /// Gets a value indicating whether the job should print in color or not.
        /// </summary>
        public bool PrintInColor
        {
            get { return (_dataObject2.setparam & 0x00000200) != 0; }
        }
        /// <summary>
        /// Gets a value indicating whether print overlay.
        /// </summary>
        public bool PrintOverlay
        {
            get { return (_dataObject2.setparam & 0x00000001) != 0; }
        }
        /// <summary>
        /// Gets a value indicating whether to print all revisions or not.
        /// </summary>
        public bool PrintRevisions
        {
            get { return (_dataObject2.setparam & 0x00000010) != 0; }
        }

        /// <summary>
        /// The Scale1To1 value.
        /// </summary>
        public bool ScaleOneToOne
        {
            get { return (_dataObject2.setparam2 & (long)PrintFlags2.ScaleOneToOne) != 0; }
        }

        [Flags]
        private enum PrintFlags2 : long
        {
            ScaleOneToOne = 0x00000001
        }

        [Flags]
        private enum JobParameters : long
        {
            User = 0x00000001
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Gets all print jobs of the data source.
        /// </summary>
        /// <param name="datasourceName">Name of the data source.</param>
        /// <returns>The print jobs.</returns>
        public static PrintJobList GetPrintJobs(string datasourceName)
        {
            var service = PrintJobDataAccessRegistry.Instance.GetService();
            return service.Create(datasourceName).GetPrintJobs();
        }

        internal static PrintJobList GetPrintJobs(long queueID, string datasourceName)
        {
            var service = PrintJobDataAccessRegistry.Instance.GetService();
            return service.Create(datasourceName).GetPrintJobs(queueID);
        }

        #endregion Public Methods
    }

    /// <summary>
    /// Represents a list of <see cref="RenderJob" /> instances.
    /// </summary>
    public class RenderJobList : DataObjectList<RenderJob>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderJobList" /> class.
        /// </summary>
        public RenderJobList()
        {
        }

        #endregion Constructors
    }
}
