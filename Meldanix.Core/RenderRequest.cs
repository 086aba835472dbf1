using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// Object used in rendering individual or list of documents.
    /// </summary>
    public class RenderRequest : ICoreSessionState
    {
        /// <summary>
        /// Print range value to render all pages.
        /// </summary>
        public const string All = "all";

        /// <summary>
        /// Print range value to render the selected pages.
        /// </summary>
        public const string Selected = "selected";

        /// <summary>
        /// Print range value to render a range of pages.
        /// </summary>
        public const string Range = "range";

        #region Properties

        private Session _session;
        private PrintFormat _printFormat;
        private PrintQueue _printQueue;
        private PrintQueue _distributionPrintQueue;
        private bool _continuousFlow = false;
        private bool _faxCompatible = false;
        /// <summary>
        /// A null override means the value has not been set on this request, so the matching
        /// property falls back to the print format instead.
        /// </summary>
        private bool? _oneToOne = null;

        /// <summary>
        /// The orientation of the print job.
        /// </summary>
        private long? _orientation = null;

        /// <summary>
        /// Holds document IDs in the order added; duplicates are kept, so the same ID added twice
        /// is listed twice.
        /// </summary>
        private List<long> _docIDList = new List<long>();

        private long _numberOfCopies = 1;

        /// <summary>
        /// The beginning page number of the print job.
        /// </summary>
        private long _pageStart = 0;

        /// <summary>
        /// The ending page number of the print job.
        /// </summary>
        private long _pageEnd = 0;

        /// <summary>
        /// If true, Annotations are printed on the document. This is applicable when using
        /// Annotations that do not show up in Panel Annotations mode.
        /// </summary>
        private bool? _printAnnotationOnDocument = null;

        private bool? _printInColor = null;
        private bool? _printNoteTextAfterDocument = null;
        private bool? _printNoteWindowOnDocument = null;
        private bool _printOverlay = false;
        /// <summary>
        /// The page ranges to render. Allowed values are: "all", "selected", "range"
        /// </summary>
        private string _printRange = All;
        private bool _printRevisions = false;

        /// <summary>
        /// The Revision of the document to print.
        /// </summary>
        private long _revisionID = 0;

        /// <summary>
        /// Unlike the other nullable options this starts as false, not null, and SeparateJobs never
        /// falls back to the print format.
        /// </summary>
        private bool? _separateJobs = false;
        private bool? _singleJob = null;
        private long _statementType = 0;
        private long _distributionProcess = 0;
        private long _deliveryInfoNum = 0;
        private string _jobDescription = string.Empty;

        /// <summary>
        /// Creates a render request for the given session.
        /// </summary>
        /// <param name="session">
        /// The session the request belongs to.
        /// </param>
        public RenderRequest(Session session)
        {
            // The session is needed later to look up print formats and print queues by ID.
            Guard.VerifyArgumentNotNull(session, "session");
            _session = session;
        }

        /// <summary>
        /// The add document.
        /// </summary>
        /// <param name="docID">
        /// The doc id.
        /// </param>
        public void AddDocument(long docID)
        {
            // No check for duplicates or valid IDs is made here.
            _docIDList.Add(docID);
        }

        /// <summary>
        /// Sets the statement type of the render job
        /// </summary>
        /// <param name="statementType"> Id of the rights based statement type </param>
        public void SetStatementType( long statementType )
        {
            _statementType = statementType;
        }

        /// <summary>
        /// Sets the distribution process of the render job
        /// </summary>
        /// <param name="distributionProcess"> Id of the distribution process </param>
        public void SetDistributionProcess( long distributionProcess )
        {
            _distributionProcess = distributionProcess;
        }

        /// <summary>
        /// Directs that a separate print job is generated for each document in the RenderRequest.
        /// </summary>
        /// <param name="separateJobs"></param>
        public void SetSeparateJobs( bool separateJobs )
        {
            _separateJobs = separateJobs;
        }

        /// <summary>
        /// Removes all documents from this request.
        /// </summary>
        public void ClearDocumentList()
        {
            _docIDList.Clear();
        }

        #endregion

        /// <summary>
        /// Execute the RenderRequest
        /// </summary>
        /// <returns>RenderJob representing the results of the execute</returns>
        public RenderJob Execute()
        {
            // The request is passed as is, so all options must be set before calling this.
            return RenderJob.CreatePrintJob(this);
        }

        /// <summary>
        /// The RENDER.RAND MILocks/unlocks files as it prints documents.
        /// By assigning values to these fields, you can customize this
        /// behavior to suit your own print service.
        /// </summary>
        public bool ContinuousFlow
        {
            get { return _continuousFlow; }
            set { _continuousFlow = value; }
        }

        /// <summary>
        /// Get or set all DocumentIDs to be rendered / printed.
        /// </summary>
        internal List<long> DocumentIDs
        {
            // This returns the live list, so callers that change it change this request.
            get { return _docIDList; }
            set { _docIDList = value; }
        }

        /// <summary>
        /// If True, the output document(s) will be formatted for faxing.
        /// </summary>
        public bool FaxCompatible
        {
            get { return _faxCompatible; }
            set { _faxCompatible = value; }
        }

        /// <summary>
        /// Gets or sets the friendly job name.
        /// </summary>
        public string Name
        {
            get { return _jobDescription; }
            set { _jobDescription = value; }
        }

        /// <summary>
        /// The number of copies of the document to print.
        /// This may not be valid if DistributionProcess is set.
        /// </summary>
        public long NumberOfCopies
        {
            get { return _numberOfCopies; }
            set { _numberOfCopies = value; }
        }

        /// <summary>
        /// If ScaleOneToOne is true, pixels in the output on the printer
        /// page correspond one to one with pixels in the image.
        /// </summary>
        public bool ScaleOneToOne
        {
            get
            {
                // An explicit value wins; otherwise the print format's value is used, and with
                // neither the result is false.
                bool actualValue = false;
                if (_oneToOne != null)
                {
                    actualValue = (bool)_oneToOne;
                }
                else if (_printFormat != null)
                {
                    actualValue = _printFormat.ScaleOneToOne;
                }

                return actualValue;
            }
            set
            {
                _oneToOne = value;
            }
        }

        /// <summary>
        /// The orientation to print the pages in.
        /// This should come from Orientation in Meldanix.Core.
        /// </summary>
        public long Orientation
        {
            get
            {
                // An explicit value wins; otherwise the print format's value is used, and with
                // neither the result is 0.
                long actualValue = 0;
                if (_orientation != null)
                {
                    actualValue = (long)_orientation;
                }
                else if (_printFormat != null)
                {
                    actualValue = _printFormat.Orientation;
                }

                return actualValue;
            }
            set
            {
                _orientation = value;
            }
        }

        /// <summary>
        /// If true, Annotations are printed on the document. This is applicable when using
        /// Annotations that do not show up in Panel Annotations mode.
        /// </summary>
        public bool PrintAnnotationOnDocument
        {
            get
            {
                // Same fallback as ScaleOneToOne: explicit value, then print format, then false.
                bool actualValue = false;
                if (_printAnnotationOnDocument != null)
                {
                    actualValue = (bool)_printAnnotationOnDocument;
                }
                else if (_printFormat != null)
                {
                    actualValue = _printFormat.PrintAnnotationOnDocument;
                }

                return actualValue;
            }
            set
            {
                _printAnnotationOnDocument = value;
            }
        }

        /// <summary>
        /// Specify whether the page is printed in color.
        /// </summary>
        public bool PrintInColor
        {
            get
            {
                // Same fallback as ScaleOneToOne: explicit value, then print format, then false.
                bool actualValue = false;
                if (_printInColor != null)
                {
                    actualValue = (bool)_printInColor;
                }
                else if (_printFormat != null)
                {
                    actualValue = _printFormat.PrintInColor;
                }

                return actualValue;
            }
            set
            {
                _printInColor = value;
            }
        }

        /// <summary>
        /// Print the Document Notes as text after the image.
        /// This is used only with OnBase generated document notes.
        /// </summary>
        public bool PrintNoteTextAfterDocument
        {
            get
            {
                // Same fallback as ScaleOneToOne: explicit value, then print format, then false.
                bool actualValue = false;
                if (_printNoteTextAfterDocument != null)
                {
                    actualValue = (bool)_printNoteTextAfterDocument;
                }
                else if (_printFormat != null)
                {
                    actualValue = _printFormat.PrintNoteTextAfterDocument;
                }

                return actualValue;
            }
            set
            {
                _printNoteTextAfterDocument = value;
            }
        }

        /// <summary>
        /// Print the Document Notes as displayed on the user's client.
        /// This is only used with OnBase Document Notes when printing
        /// in a telecommunication environment.
        /// </summary>
        public bool PrintNoteWindowOnDocument
        {
            get
            {
                // Same fallback as ScaleOneToOne: explicit value, then print format, then false.
                bool actualValue = false;
                if (_printNoteWindowOnDocument != null)
                {
                    actualValue = (bool)_printNoteWindowOnDocument;
                }
                else if (_printFormat != null)
                {
                    actualValue = _printFormat.PrintNoteWindowOnDocument;
                }

                return actualValue;
            }
            set
            {
                _printNoteWindowOnDocument = value;
            }
        }

        /// <summary>
        /// The document will be overlaid onto Fax Overlay Form, if there is one.
        /// </summary>
        public bool PrintOverlay
        {
            get { return _printOverlay; }
            set { _printOverlay = value; }
        }

        /// <summary>
        /// Determines the pages to include in the print job.  Can be one of 
        /// All, Selected, or Range. 
        /// The default is All.
        /// </summary>
        public string PrintRange
        {
            get { return _printRange; }
            // Any string is accepted; the value is not checked against All, Selected or Range.
            set { _printRange = value; }
        }

        /// <summary>
        /// Revision annotations will be included in the document.
        /// </summary>
        public bool PrintRevisions
        {
            get { return _printRevisions; }
            set { _printRevisions = value; }
        }

        /// <summary>
        /// PrintFormat to be used to print the document.
        /// </summary>
        public PrintFormat PrintFormat
        {
            // Setting the format changes the result of every option that has no explicit override,
            // since they read through to it.
            get { return _printFormat; }
            set { _printFormat = value; }
        }

        /// <summary>
        /// PrintFormatID to be used to print the document.
        /// </summary>
        public long PrintFormatID
        {
            get
            {
                // With no print format set the ID reads as 0.
                long actualValue = 0;
                if (_printFormat != null)
                {
                    actualValue = _printFormat.ID;
                }

                return actualValue;
            }
            set
            {
                PrintFormatList printFormats = null;
                // Here we have to find the printFormat in our printFormats
                printFormats = PrintFormat.GetPrintFormats(_session.DataSourceName);
                // Looks the format up in the data source's list, so an unknown ID leaves the
                // format as whatever Find returns for it and the fallbacks follow.
                _printFormat = printFormats.Find(value);
            }
        }

        /// <summary>
        /// Determines the ending page of the print job.
        /// Defaults to 0.
        /// </summary>
        public long PageEnd
        {
            get { return _pageEnd; }
            set { _pageEnd = value; }
        }

        /// <summary>
        /// Determines the starting page of the print job. 
        /// Defaults to 0.
        /// </summary>
        public long PageStart
        {
            get { return _pageStart; }
            set { _pageStart = value; }
        }
        
        /// <summary>
        /// Determines the statement type to use when printing the send queue.
        /// </summary>
        public long StatementType
        {
            get { return _statementType; }
            set { _statementType = value; }
        }

        /// <summary>
        /// Determines the distribution process 
        /// </summary>
        public long DistributionProcess
        {
            get { return _distributionProcess; }
            set { _distributionProcess = value; }
        }

        /// <summary>
        /// Determines the delivery info num to look at for printing
        /// </summary>
        public long DeliveryInfoNum
        {
            get { return _deliveryInfoNum; }
            set { _deliveryInfoNum = value; }
        }

        /// <summary>
        /// If true, a separate print job will be generated for each document.
        /// </summary>
        public bool? SeparateJobs
        {
            get { return _separateJobs; }
            set { _separateJobs = value; }
        }

        /// <summary>
        /// PrintQueue to be used to print the document.
        /// </summary>
        public PrintQueue PrintQueue
        {
            get { return _printQueue; }
            set { _printQueue = value; }
        }

        /// <summary>
        /// PrintQueueID to be used to print the document.
        /// </summary>
        public long PrintQueueID
        {
            get
            {
                long actualValue = 0;
                if (_printQueue != null)
                {
                    actualValue = _printQueue.ID;
                }

                return actualValue;
            }
            set
            {
                // Service accounts look in all print queues; other users only in the queues
                // returned for their session.
                PrintQueueList printQueues = _session.User.IsServiceAccount ? PrintQueue.GetAllPrintQueues(_session) : PrintQueue.GetPrintQueues(_session);
                // A null list leaves no queue, so PrintQueueID then reads as 0.
                _printQueue = printQueues != null ? printQueues.Find(value) : null;
            }
        }

        /// <summary>
        /// PrintQueue to be used to deliver the printed document.
        /// This is used with distribution processes.
        /// </summary>
        public PrintQueue DistributionPrintQueue
        {
            get { return _distributionPrintQueue; }
            set { _distributionPrintQueue = value; }
        }

        /// <summary>
        /// PrintQueueID to be used to deliver the printed document.
        /// This is used with distribution processes.
        /// </summary>
        public long DistributionPrintQueueID
        {
            get
            {
                long actualValue = 0;
                if (_distributionPrintQueue != null)
                {
                    actualValue = _distributionPrintQueue.ID;
                }

                return actualValue;
            }
            set
            {
                // Unlike PrintQueueID this always uses the session's queue list, even for service
                // accounts, and does not guard against a null list.
                PrintQueueList printQueues = null;
                // Here we have to find the print queue in our print queues
                printQueues = PrintQueue.GetPrintQueues(_session);
                _distributionPrintQueue = printQueues.Find(value);
            }
        }

        /// <summary>
        /// Determines which revision of the document to render in the print job.
        /// Defaults to 0 (the current revision).
        /// </summary>
        public long RevisionID
        {
            get { return _revisionID; }
            set { _revisionID = value; }
        }

        /// <summary>
        /// If True, PLS file generated at end of each user's transaction in EnterpriseConcurrent.
        /// </summary>
        public bool SingleJob
        {
            get
            {
                // Same fallback as ScaleOneToOne: explicit value, then print format, then false.
                bool actualValue = false;
                if (_singleJob != null)
                {
                    actualValue = (bool)_singleJob;
                }
                else if (_printFormat != null)
                {
                    actualValue = _printFormat.SingleJob;
                }

                return actualValue;
            }
            set
            {
                _singleJob = value;
            }
        }

        #region ICoreSessionState Members

        /// <summary>
        /// Get or set SessionObject.
        /// </summary>
        public object SessionObject
        {
            get { return _session; }
            // A value that is not a Session sets the session to null.
            set { _session = value as Session; }
        }

        /// <summary>
        /// Get or set the Session.
        /// </summary>
        public Session Session
        {
            get { return _session; }
            set { _session = value; }
        }

        #endregion
    }
}
