using System.Collections.Generic;  
using Meldanix.Common;  
using Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase;  
using FenteLor;  
using Guard = Meldanix.Common.Guard;
  
namespace Meldanix.Core.ReportCapture.Handlers  
{  
    /// <summary>  
    /// This class is a wrapper on top of the database ReportCaptureRequestParam DBO.  
    /// It is used to make interacting with Report Capture request params less tedious.  
    /// </summary>  
    public class ReportCaptureRequestParameter  
    {  
        /// <summary>  
        /// Gets the session for this request param, used when updating the request param and  
        /// retrieving information from related objects.  
        /// </summary>  
        internal Session Session { get; }  
  
        /// <summary>  
        /// Gets the underlying database object for this request.  
        /// </summary>  
        /// <value>The backing item.</value>  
        internal repcaprequestparam BackingItem { get; }  
  
        /// <summary>  
        /// Initializes a new instance of the <see cref="ReportCaptureRequestParameter"/> class.  
        /// </summary>  
        /// <param name="session">The session.</param>  
        /// <exception cref="T:System.ArgumentNullException"><paramref name="session" /> is <see langword="null" />.</exception>  
        public ReportCaptureRequestParameter(Session session)  
            : this(session, new repcaprequestparam())  
        {  
        }  
  
        /// <summary>  
        /// Initializes a new instance of the <see cref="ReportCaptureRequestParameter "/> class.  
        /// </summary>  
        /// <param name="session">The session.</param>  
        /// <param name="repCapRequestParam">A particular Report Capture request param instance.</param>  
        /// <exception cref="T:System.ArgumentNullException">  
        /// <paramref name="session" /> is <see langword="null" />.  
        /// <paramref name="repCapRequestParam" /> is <see langword="null" />.  
        /// </exception>  
        public ReportCaptureRequestParameter(Session session, repcaprequestparam repCapRequestParam)  
        {  
            // Both arguments are required; the properties below use BackingItem without null
            // checks.
            Guard.VerifyArgumentNotNull(session, "session");  
            Guard.VerifyArgumentNotNull(repCapRequestParam, "repCapRequestParam");  
  
            Session = session;  
            BackingItem = repCapRequestParam;  
        }  
  
        /// <summary>  
        /// Gets or sets the request ID. This is the primary key.  
        /// </summary>  
        /// <value>The request ID.</value>  
        public long RequestID  
        {  
            // Each property reads and writes the record directly, and nothing is stored until
            // Insert or Update is called.
            get => BackingItem.rcrequestnum;  
            set => BackingItem.rcrequestnum = value;  
        }  
  
        /// <summary>  
        /// Gets or sets the request parameter line sequence number.  
        /// </summary>  
        /// <value>  
        /// The request param column sequence number. This is the sequence number of the specific param row.  
        /// </value>  
        public long SequenceNumber  
        {  
            get => BackingItem.seqnum;  
            set => BackingItem.seqnum = value;  
        }  
  
        /// <summary>  
        /// Gets or sets the request parameter name.  
        /// </summary>  
        /// <value>  
        /// The request param name string.  
        /// </value>  
        public string Name  
        {  
            get => BackingItem.rcname;  
            set => BackingItem.rcname = value;  
        }  
  
        /// <summary>  
        /// Gets or sets the request parameter value.  
        /// </summary>  
        /// <value>  
        /// The Report Capture request param value string.  
        /// </value>  
        public string Value  
        {  
            get => BackingItem.rcvalue;  
            set => BackingItem.rcvalue = value;  
        }  
  
        /// <summary>  
        /// Gets the parameters list.  
        /// </summary>  
        /// <param name="session">The session.</param>  
        /// <param name="requestID">The request ID.</param>  
        /// <returns>  
        /// A collection of Report Capture request parameters.  
        /// </returns>  
        public static ReportCaptureRequestParametersList GetParametersForRequestID(Session session, long requestID)  
        {  
            // Returns every parameter row stored for the request.
            var requestDataAccess = new ReportCaptureRequestDataAccess(session);  
            return requestDataAccess.GetRequestParameters(requestID);  
        }  
  
        /// <summary>  
        /// Gets the specified parameter row that corresponds to the RequestID and Name.  
        /// </summary>  
        /// <param name="session">The session.</param>  
        /// <param name="requestID">The request ID.</param>  
        /// <param name="parameterName">The parameterName.</param>  
        /// <returns>  
        /// A ReportCaptureRequestParameter.  
        /// </returns>  
        public static ReportCaptureRequestParameter GetParametersForRequestID(Session session, long requestID, string parameterName)  
        {  
            // Returns the single row with this name for the request, as the data access layer
            // finds it.
            var requestDataAccess = new ReportCaptureRequestDataAccess(session);  
            return requestDataAccess.GetRequestParameter(requestID, parameterName);  
        }  
  
        /// <summary>  
        /// Insert a Report Capture parameter into the RC Database.  
        /// </summary>  
        public void Insert()  
        {  
            // Insert and Update each create their own data access object for the session, so the
            // caller must choose between them; this class does not track whether the row already
            // exists.
            var requestDataAccess = new ReportCaptureRequestParameterDataAccess(Session);  
            requestDataAccess.Insert(this);  
        }  
  
        /// <summary>  
        /// Update a Report Capture parameter in the database.  
        /// </summary>  
        public void Update()  
        {  
            var requestDataAccess = new ReportCaptureRequestParameterDataAccess(Session);  
            requestDataAccess.Update(this);  
        }  
    }  
  
    /// <summary>  
    /// A list of report capture request parameters.  
    /// </summary>  
    public class ReportCaptureRequestParametersList : List<ReportCaptureRequestParameter>  
    {  
        /// <summary>  
        /// Initializes a new instance of the <see cref="ReportCaptureRequestParametersList"/> class.  
        /// </summary>  
        /// <param name="parameters">The parameters.</param>  
        public ReportCaptureRequestParametersList(IEnumerable<ReportCaptureRequestParameter> parameters)  
            : base(parameters)  
        {  
        }  
    }  
}  
