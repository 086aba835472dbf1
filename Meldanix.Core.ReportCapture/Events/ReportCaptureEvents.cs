using System;
using System.Threading.Tasks;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.ReportCapture.Events
{
	public delegate void ReportCaptureBatchEventHandler(object sender, ReportCaptureBatchResult e);
	public delegate void ReportCaptureDocumentEventHandler(object sender, ReportCaptureDocumentResult e);


	public class ReportCaptureEvents
	{
		internal virtual void RaiseBatchDone(ReportCaptureBatchResult e)
		{
			//Note - the entire logic to do here needs to be spun off on it's own thread, as this 
			//method is called from within the BatchEventReceived() method that is called by
			//the EventManager.OnReportCaptureEvent().  This prevents a deadlock scenario from occuring.
			Task.Run(() =>
			{
				if(e != null)
				{
					try
					{
						// A failure to load the documents is logged, and the event is still raised
						// with whatever list is already held.
						e.FillDocumentsAdded();
					}
					catch (Exception ex)
					{
						ErrorViewerWriter.Write(ex, null, LogLevel.Error);
					}

					try
					{
						// The first read of e.Session opens the connection that the finally block
						// below closes.
						var client = new EventManager.ReportCaptureEventProperties(e.Session, e.BatchID, e.SourceName,
																				   e.SourceID, e.Result, e.DocumentsAdded);
						EventManager.OnReportCaptureEvent(e.Session, EventManager.ReportCaptureEventType.BatchDone, client);
					}
					finally
					{
						// Disconnecting in finally closes the session opened for this event even
						// when raising it throws.
						e.DisconnectSession();
					}
				}
			});
		}
		internal virtual void RaiseDocumentAdded(ReportCaptureDocumentResult e)
		{
			//Note - the entire logic to do here needs to be spun off on it's own thread, as this 
			//method is called from within the BatchEventReceived() method that is called by
			//the EventManager.OnReportCaptureEvent().  This prevents a deadlock scenario from occuring.
			Task.Run(() =>
			{
				if(e != null)
				{
					try
					{
						// The first read of e.Session opens the connection that the finally block
						// below closes.
						var client = new EventManager.ReportCaptureEventProperties(e.Session, e.BatchID, e.SourceName,
																				   e.SourceID, e.Result, e.DocumentsAdded);
						EventManager.OnReportCaptureEvent(e.Session, EventManager.ReportCaptureEventType.DocumentDone, client);
					}
					finally
					{
						// Disconnecting in finally closes the session opened for this event even
						// when raising it throws.
						e.DisconnectSession();
					}
				}
			});
		}
	}
}
