/*
 * Receives asynchronous completion callbacks from the capture service manager and republishes them
 * as .NET events with this object as sender. Each handler does nothing when no subscriber is
 * attached.
 */
using System;
using Meldanix.Core.DataCapture;
using Meldanix.Common.Core;
using Meldanix.Common.DataCapture;
using I=Meldanix.Common.DataCapture.Interface;


namespace Meldanix.Core
{
    public class IntelligentCaptureCallback : I.IServiceManagerCallbackMethods
    {
        #region RecognitionCompleted Event
        public event EventHandler<MultiPageOCREventArgs> RecognitionCompleted;
        #endregion

        #region CaptureBatchCompleted Event
        public event EventHandler<CaptureBatchEventArgs> CaptureBatchCompleted;
        #endregion

        #region Public Methods

        public void MultiPageRecognitionComplete(AsyncResponse<RecognizedDocumentList> response)
        {
            if (RecognitionCompleted != null)
            {
                // Only the response object is forwarded; the response status is not passed on for
                // recognition.
                RecognitionCompleted(this, new MultiPageOCREventArgs(response.ResponseObject));
            }
        }

        public void CaptureBatchComplete(AsyncResponse<CaptureBatchResults> response)
        {
            if (CaptureBatchCompleted != null)
            {
                // The success flag is true only for RecognitionStatus.Success; any other status
                // sends the results with false.
                CaptureBatchCompleted(this,
                                      new CaptureBatchEventArgs(response.ResponseObject,
                                                            response.Result == RecognitionStatus.Success));
            }
        }

        #endregion
    }
}
