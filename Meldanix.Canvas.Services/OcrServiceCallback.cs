/*
 * Implements the data capture callback interface so that a finished multi-page recognition is
 * raised as a RecognitionCompleted event carrying the recognised document list. A finished batch
 * capture is accepted and ignored.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.DataCapture;
using Meldanix.Common.DataCapture.Client;
using Meldanix.Common.DataCapture.Interface;
using Meldanix.Logging;

namespace Meldanix.Canvas.Services
{
  internal class OcrServiceCallback : IServiceManagerCallbackMethods
  {
    public event EventHandler<RecognitionEventArgs> RecognitionCompleted;

    public void MultiPageRecognitionComplete(AsyncResponse<RecognizedDocumentList> response)
    {
      // When there are no subscribers, the response is dropped.
      if (RecognitionCompleted != null)
      {
        RecognitionCompleted(this, new RecognitionEventArgs(response.ResponseObject));
      }
    }

    public void CaptureBatchComplete(AsyncResponse<CaptureBatchResults> response)
    {
    }
  }

  public class RecognitionEventArgs : EventArgs
  {
    /// <summary>
    /// Set once by the constructor and then exposed only for reading.
    /// </summary>
    private RecognizedDocumentList _documentOcrResults;

    public RecognitionEventArgs(RecognizedDocumentList documentOcrResults)
    {
      _documentOcrResults = documentOcrResults;
    }

    public RecognizedDocumentList DocumentOcrResults
    {
      get { return _documentOcrResults; }
    }
  }
  
}
