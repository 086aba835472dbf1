using static Meldanix.Common.TempFileStorage;
using System;
using System.IO;
using System.Text;
using Meldanix.Common;

namespace Meldanix.Core.Reporting
{
    /// <summary>
    /// A base report object, responsible for temp file during report creation and modification
    /// </summary>
    /// <seealso cref="ReportBase"/>
    public abstract class ReportBase
        : IDisposable
    {
#region Fields 

        /// <summary>
        /// Description of the Report - Is just written to the description column of the Document when archived
        /// </summary>
        protected string _reportDescription;

        /// <summary>
        /// Cleans up the scratch space used for processing report info
        /// </summary>
        private readonly Action _cleanupScratchSpace;

        /// <summary>
        /// TempFile stream. 
        /// </summary>
        private readonly Func<Stream> _getReportStream;

        /// <summary>
        /// Boolean that indicates if the object has been disposed or not
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Report format of the report
        /// </summary>
        protected ReportFormat _format;

        /// <summary>
        /// Session associated with the report
        /// </summary>
        private Session _session;
#endregion Fields 
#region Construction 
        /// <summary>
        /// Constructor that accepts a session
        /// </summary>
        /// <param name="session">Document's Session object</param>
        /// <param name="format">Report format</param>
        /// <param name="inMemory">Is report stored in memory</param>
        protected ReportBase(Meldanix.ISession session, ReportFormat format, bool inMemory = false)
        {
            // The cast throws InvalidCastException if the session is not a Session.
            _session = (Session)session;
            _format = format;
            if (inMemory)
            {
                var stream = new MemoryStream();
                _getReportStream = () => stream;
                _cleanupScratchSpace = () =>
                {
                    stream?.Dispose();
                };
            }
            else
            {
                try
                {
                    // Temp file creation is serialised across all report instances through the
                    // shared static lock.
                    lock (tLock)
                    {
                        TempFile tempFile = CoreUtility.GetTempFileStorage(_session).CreateNewTempFile();
                        // The stream is fetched from the temp file on each access rather than held
                        // here.
                        _getReportStream = () => tempFile.GetStream(false);
                        _cleanupScratchSpace = () =>
                        {
                            tempFile?.Dispose();
                        };
                    }
                }
                catch (Exception e)
                {
                    // Any failure here surfaces as this wrapped exception with the original as
                    // inner.
                    throw new Exception("Failed to open temporary file to output report results.", e);
                }
            }
            // leaveOpen is true, so closing the writer leaves the stream open for trimming and
            // archiving; the stream is released only through _cleanupScratchSpace.
            ReportBuilder = new StreamWriter(_getReportStream(), Encoding.UTF8, 1024, true);
        }
#endregion Construction 
#region Properties (3) 

        /// <summary>
        /// The local file extension to use when writing the report into a temp file
        /// </summary>
        private readonly string _dataExtension = ".ctx";

        /// <summary>
        /// Stream writer object to allow for writing to Report
        /// </summary>
        protected StreamWriter ReportBuilder { get; }

        /// <summary>
        /// Stream holding the report contents
        /// </summary>
        protected Stream ReportStream => _getReportStream();

        /// <summary>
        /// Session object
        /// </summary>
        public Session Session => _session;

        /// <summary>
        /// Report Preview Start Time
        /// </summary>
        private DateTime _startDate = DateTime.MinValue;

        /// <summary>
        /// Report Preview Stop Time
        /// </summary>
        private DateTime _stopDate = DateTime.MinValue;
#endregion Properties 
#region IDispose 
        /// <summary>
        /// Cleanup method for the object - it will call close the report builder and delete the temp file
        /// </summary>
        protected void cleanupReport()
        {
            ReportBuilder?.Dispose();
            _cleanupScratchSpace();
        }

        /// <summary>
        /// Standard object disposal method
        /// </summary>
        /// <param name="disposing">Flag that indicates if the item is disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls do nothing after the first.
            if (!_isDisposed)
            {
                cleanupReport();
                _isDisposed = true;
            }
        }

        /// <summary>
        /// Standard dispose. 
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
#endregion IDispose
#region Get / Set 
        /// <summary>
        /// Gets the _time the report generation started
        /// </summary>
        /// <returns>the time the report generation started</returns>
        public DateTime StartDate { get { return _startDate; } }

        /// <summary>
        /// Gets the _time the report generation ended
        /// </summary>
        /// <returns>the current or last Document Package import status</returns>
        public DateTime StopDate { get { return _stopDate; } }
#endregion 
#region Methods 
        /// <summary>
        /// Marks the start time for the document package import.
        /// Best Practice: Call this method before using the instantiated object
        /// to import documents.
        /// </summary>
        public void MarkStartTime()
        {
            MarkStartTime(DataSource.GetDataSourceTime(Session.DataSourceName));
        }

        /// <summary>
        /// Marks the start time for the document package import using a provided
        /// DateTime instance
        /// Best Practice: Call this method before using the instantiated object
        /// to import documents.
        /// </summary>
        /// <param name="time">the time to use for the start time</param>
        public void MarkStartTime(DateTime time)
        {
            _startDate = time;
        }

        /// <summary>
        /// Marks the end time for the import of a document package.
        /// Best Practice: Call this method immediately after calling the method
        /// that imports the document package contents.
        /// </summary>
        public void MarkStopTime()
        {
            MarkStopTime(DataSource.GetDataSourceTime(Session.DataSourceName));
        }

        /// <summary>
        /// Marks the end time for the import of a document package using a provided
        /// DateTime instance
        /// Best Practice: Call this method immediately after calling the method
        /// that imports the document package contents.
        /// </summary>
        /// <param name="time">the time to use for the start time</param>
        public void MarkStopTime(DateTime time)
        {
            _stopDate = time;
        }

        /// <summary>
        /// Returns the amount of time taken to import the document package.
        /// If the period marked by start and end importing is less than a second, 
        /// the return value will be 1 second. If the start and end times have
        /// not been marked then the method will return 0.
        /// </summary>
        /// <returns>time taken to import document package</returns>
        public TimeSpan GetElapsedTime()
        {
            // MinValue, not zero, is returned when the start was never marked.
            TimeSpan ts = TimeSpan.MinValue;
            if (_startDate != DateTime.MinValue)
            {
                if (_stopDate == DateTime.MinValue)
                {
                    // Reading elapsed time with no stop mark records the stop as the current data
                    // source time, so later reads give the same span.
                    MarkStopTime();
                }
                ts = (_stopDate - _startDate);
                // Spans under one second, including negative ones, show as one second, e.g. 0.3 s
                // becomes 00:00:01.
                if (ts.TotalSeconds < 1)
                {
                    ts = new TimeSpan(0, 0, 0, 1); // one second
                }
            }
            return ts;
        }

        /// <summary>
        /// Calls Flush and Close to get all of the contents written to the filestream
        /// Creates a new document from the report temp file
        /// </summary>
        /// <returns>document that contains contents of report</returns>
        protected Document archiveReport()
        {
            // flush the stream and close so that we can get all of the contents from the file
            ReportBuilder.Flush();
            // After this, nothing more can be written; archive only once and after all content is
            // written.
            ReportBuilder.Close();

            // Privilege checks on the document type are overridden only inside this block while
            // the report is stored.
            using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.AddByImportComparable))
            {
                DocumentStorageProperties props = GetDocumentStorageProperties();
                // Rewinds so the whole report is read from the start.
                ReportStream.Position = 0;
                using (PageData pageData = PageData.CreatePageDataOnStream(ReportStream, _dataExtension))
                {
                    return new StorageProvider((Session)_session).StoreNewDocument(pageData, props);
                }
            }
        }

        /// <summary>
        /// Method defines keyword and document setup for based on the current report type
        /// Should be implemented by child classes to set up report type
        /// </summary>
        /// <returns></returns>
        protected virtual DocumentStorageProperties GetDocumentStorageProperties()
        {
            // Subclasses that archive must override this, or archiving throws here.
            throw new NotSupportedException();
        }
        #endregion Methods

        private static object tLock = new object();
    }
}
