using System;
using System.Collections.Generic;
using Meldanix.Rendering.Annotations;
using Meldanix.Rendering.Print;

namespace Meldanix.Core
{
    /// <summary>The print request</summary>
    public class PrintRequest : ICoreSessionState
    {
        #region Private Data

        // the private session
        private Session _session;

        // the document IDs to print
        private List<long> _docIDList = new System.Collections.Generic.List<long>();

        // the number of copies
        private long _numberOfCopies = 1;

        // the print format
        private PrintFormat _printFormat;
        private PrintQueue _printQueue;

        // should the job print native to the device driver
        private bool _isPrintNative;

        // should the document be one to one
        private bool? _oneToOne;

        // the page orientation
        private long? _orientation;

        // print annotations on document?
        private bool? _printAnnotationOnDocument;

        // print in color?
        private bool? _printInColor;

        // print the note text after the document?
        private bool? _printNoteTextAfterDocument;

        // print the note window on document?
        private bool? _printNoteWindowOnDocument;

        // should the document be printed as an overlay
        private bool _printOverlay;

        // the job description
        private string _jobDescription = string.Empty;

        // revisions?
        private bool _printRevisions;

        // the revisionid
        private long _revisionID;

        // the renditionid
        private long _renditionID;

        // get the page range
        private string _printRange = All;

        // should we print as single jobs?
        private bool? _singleJob;

        #endregion

        #region Public Data

        /// <summary>print all pages in the document</summary>
        public const string All = "all";

        /// <summary>print only the selected pages</summary>
        public const string Selected = "selected";

        /// <summary>print only the supplied page range</summary>
        public const string Range = "range";

        /// <summary>print only the supplied office pages</summary>
        public const string Office = "officerange";

        #endregion

        /// <summary>
        /// The session is needed later when PrintFormatID or PrintQueueID is assigned, since those
        /// look up lists through it.
        /// </summary>
        public PrintRequest(Session session)
        {
            _session = session;
        }


        /// <summary>Add a document to the list of documents to print</summary>
        /// <param name="docID">a document id</param>
        public void AddDocument(long docID)
        {
            _docIDList.Add(docID);
        }

        /// <summary>Clears the document list</summary>
        public void ClearDocumentList()
        {
            _docIDList.Clear();
        }

        /// <summary>Creates the print job for this request</summary>
        public PrintJob Execute()
        {
            return PrintJob.CreatePrintJob(this);
        }

        public string OfficeRange { get => _officeRange; set => _officeRange = value; }
        private string _officeRange;

        /// <summary>continuous flow</summary>
        /// <value>Set to true when we need to print with no break between jobs</value>
        public bool ContinuousFlow { get => _continuousFlow; set => _continuousFlow = value; }
        private bool _continuousFlow = false;

        internal List<long> DocumentIDs { get => _docIDList; set => _docIDList = value; }

        /// <summary>print the document as fax</summary>
        /// <value>In fax the document will automatically align to the top</value>
        public bool FaxCompatible { get => _faxCompatible; set => _faxCompatible = value; }
        private bool _faxCompatible = false;

        /// <summary>Gets or sets the print job name</summary>
        /// <value>A descriptive name for the print job that comes from the client</value>
        public string Name { get => _jobDescription; set => _jobDescription = value; }

        /// <summary>Returns or Sets the number of copies</summary>
        /// <value>The number of copies of this print to produce</value>
        public long NumberOfCopies { get => _numberOfCopies; set => _numberOfCopies = value; }

        /// <summary>Does the driver print natively?</summary>
        /// <value>Set in true to not use the internal OnBase driver</value>
        public bool PrintNative { get => _isPrintNative; set => _isPrintNative = value; }

        /// <summary>print the document one to one is set</summary>
        /// <value>If given a value it will oeverride the setting of the print format</value>
        public bool ScaleOneToOne
        {
            get
            {
                // Nullable overrides fall back to the print format only while unset; with neither
                // set the result is false.
                if (_oneToOne == null && _printFormat != null)
                {
                    return _printFormat.ScaleOneToOne;
                }
                return _oneToOne.GetValueOrDefault();
            }
            set
            {
                _oneToOne = value;
            }
        }

        /// <summary>Get or Set the page orientation</summary>
        /// <value>If given a value it will override the page orientation of the document</value>
        public long Orientation
        {
            get
            {
                // With no override and no print format, orientation reads as 0.
                if (_orientation == null && _printFormat != null)
                {
                    return _printFormat.Orientation;
                }
                return _orientation.GetValueOrDefault();
            }
            set
            {
                _orientation = value;
            }
        }

        /// <summary>print annotations on the document</summary>
        /// <value>If given a value it will override the setting form the print format - true to print annotations</value>
        public bool PrintAnnotationOnDocument
        {
            get
            {
                if (_printAnnotationOnDocument == null && _printFormat != null)
                {
                    return _printFormat.PrintAnnotationOnDocument;
                }
                return _printAnnotationOnDocument.GetValueOrDefault();
            }
            set
            {
                _printAnnotationOnDocument = value;
            }
        }

        /// <summary>Prints in black and white</summary>
        /// <value>if given a value it will override the print format - true prints in color</value>
        public bool PrintInColor
        {
            get
            {
                if (_printInColor == null && _printFormat != null)
                {
                    return _printFormat.PrintInColor;
                }
                return _printInColor.GetValueOrDefault();
            }
            set
            {
                _printInColor = value;
            }
        }

        /// <summary>Print the text of notes on the document</summary>
        /// <value>If given a value it will override the print format - true will print the notes on the document</value>
        public bool PrintNoteTextAfterDocument
        {
            get
            {
                if (_printNoteTextAfterDocument == null && _printFormat != null)
                {
                    return _printFormat.PrintNoteTextAfterDocument;
                }
                return _printNoteTextAfterDocument.GetValueOrDefault();
            }
            set
            {
                _printNoteTextAfterDocument = value;
            }
        }

        /// <summary>Print the notes window on the document</summary>
        /// <value>If given a value it will override the value in the format - true prints notes on the document</value>
        public bool PrintNoteWindowOnDocument
        {
            get
            {
                if (_printNoteWindowOnDocument == null && _printFormat != null)
                {
                    return _printFormat.PrintNoteWindowOnDocument;
                }
                return _printNoteWindowOnDocument.GetValueOrDefault();
            }
            set
            {
                _printNoteWindowOnDocument = value;
            }
        }

        /// <summary>print and overlay onto the document</summary>
        public bool PrintOverlay { get => _printOverlay; set => _printOverlay = value; }

        /// <summary>How should pages or files be chosen for the client</summary>
        public string PrintRange { get => _printRange; set => _printRange = value; }

        /// <summary>print the text of the revisions along with the document</summary>
        /// <value>True prints the revisions</value>
        public bool PrintRevisions { get => _printRevisions; set => _printRevisions = value; }

        /// <summary>print format for the print</summary>
        /// <value>Print format used in the print or null for default</value>
        public PrintFormat PrintFormat
        {
            get
            {
                return _printFormat;
            }
            set
            {
                _printFormat = value;
            }
        }

        /// <summary>print format id</summary>
        /// <value>The database id of the print format used in this print</value>
        public long PrintFormatID
        {
            get
            {
                long val = 0;
                // Returns 0 when no format is set.
                if (_printFormat != null)
                    val = _printFormat.ID;

                return val;
            }
            // Looks the format up in the data source list; when the ID is not found, the current
            // format is replaced by whatever Find returns for a miss.
            set
            {
                PrintFormatList list = null;
                list = PrintFormat.GetPrintFormats(_session.DataSourceName);
                _printFormat = list.Find(value);
            }
        }

        /// <summary>the page end</summary>
        /// <value>If set to selected or range used as the end page of print</value>
        public long PageEnd { get => _pageEnd; set => _pageEnd = value; }
        private long _pageEnd;

        /// <summary>the page start</summary>
        /// <value>if set to selected or range used as the start page of print</value>
        public long PageStart { get => _pageStart; set => _pageStart = value; }
        private long _pageStart;

        /// <summary>The print queue to use when printing</summary>
        /// <value>The print queue object that needs to be used when printing to a printqueue</value>
        public PrintQueue PrintQueue
        {
            get
            {
                return _printQueue;
            }
            set
            {
                _printQueue = value;
            }
        }

        /// <summary>the database id of the print queue</summary>
        /// <value>The databse ID of the print queue used for latter sending to the let the printqueue to know the id</value>
        public long PrintQueueID
        {
            get
            {
                long val = 0;
                if (_printQueue != null)
                    val = _printQueue.ID;

                return val;
            }
            // Looks up only queues the session user can see, so an ID outside that list does not
            // select that queue.
            set
            {
                PrintQueueList list = null;
                // Needs a session; assigning this before a session is set fails.
                list = PrintQueue.GetPrintQueues(_session);
                _printQueue = list.Find(value);
            }
        }

        /// <summary>revision id</summary>
        /// <value>The database id of the revision to print</value>
        public long RevisionID { get => _revisionID; set => _revisionID = value; }

        /// <summary>rendition database id</summary>
        /// <value>The database ID of the version to print - used in combination with revisionid</value>
        public long RenditionID { get => _renditionID; set => _renditionID = value; }

        /// <summary>Should we print a single job</summary>
        /// <value>If given a value will override the print format - True will create a single job for all selected printjobs as though it was a single job</value>
        public bool SingleJob
        {
            get
            {
                // Same fallback as the other overrides: an explicit value wins, otherwise the
                // format decides, otherwise false.
                if (_singleJob == null && _printFormat != null)
                {
                    return _printFormat.SingleJob;
                }
                return _singleJob.GetValueOrDefault();
            }
            set
            {
                _singleJob = value;
            }
        }

        /// <summary>The session object for printing</summary>
        /// <value>base session object</value>
        public object SessionObject
        {
            get
            {
                return _session;
            }
            // A non-Session object leaves the session null because of the as cast.
            set
            {
                _session = value as Session;
            }
        }

        /// <summary>Returns the Session for this print</summary>
        public Session Session
        {
            get { return _session; }
            set { _session = value; }
        }

        /// <summary>Selects the best revision and rendition that should be selected for the PrintRequest</summary>
        /// <remarks> If the revision id and ids match return else if the rev id matches return if the rev id is less then the select try to match id new rev then select that
        /// if the rev id does not match at all then look for greater rev ids and then use the latest id and first rendition type</remarks>
        public PrintRequest pickBest(long revisionID, long renditionID, VersionList versionList)
        {
            long renditionMatch = -1;

            bool foundThru = false;
            RevisionID = revisionID;
            RenditionID = renditionID;

            if ( versionList == null || versionList.IsEmpty )
                return this;

            foreach(Version v in versionList)
            {
                // Exact revision found; an exact rendition match ends the search at once.
                if ( v.Rendition.DBRevisionID == revisionID )
                {
                    RevisionID =  v.Rendition.DBRevisionID;
                    RenditionID =  v.Rendition.DBFileTypeID;

                    if ( RenditionID == renditionID )
                        return this;

                    // Marks that the requested revision exists, so a later higher revision stops
                    // the search and keeps this one.
                    foundThru = true;
                }
                else if ( v.Rendition.DBRevisionID >= RevisionID )
                {
                    // Once the requested revision was seen, the first newer revision ends the
                    // walk.
                    if (foundThru)
                        return this;

                    // No exact revision yet, so each version at or above the current revision
                    // becomes the candidate. With revisions 3 then 5 and 4 requested, the result
                    // is 5.
                    RevisionID =  v.Rendition.DBRevisionID;
                    RenditionID =  v.Rendition.DBFileTypeID;

                    // Remembers the revision where the requested rendition type was seen so it can
                    // be restored at the end.
                    if ( RenditionID == renditionID )
                        renditionMatch = RevisionID;
                }
            }

            // If the final revision is one where the requested rendition appeared, use that
            // rendition instead of the last one read.
            if ( renditionMatch == RevisionID )
                RenditionID =  renditionID;

            return this;
        }

    }
}
