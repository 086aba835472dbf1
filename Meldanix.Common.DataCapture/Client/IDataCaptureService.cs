using System.Collections.Generic;
using System.ServiceModel;

namespace Meldanix.Common.DataCapture.Client
{
    /// <summary>
    /// The calls the application server makes on the data capture server.
    /// </summary>
    [ServiceContract]
    public interface IDataCaptureService
    {
        [OperationContract]
        EmptyResponse Ping();

        [OperationContract]
        Response<RecognizedDocument> SingleFileRecognizeRequest(RecognitionRequest request);

        /// <summary>
        /// Creates the claim snippet documents; the answer holds their document IDs.
        /// </summary>
        [OperationContract]
        Response<List<long>> SubmitClaimSnippetDataForCreation(EOBSnippetDocumentCreationPackage package);

        [OperationContract]
        EmptyResponse SubmitEOBLearnedData(EOBLearnedDataPackage package);

        /// <summary>
        /// Hands the learned data of an AP document to the server for analysis.
        /// </summary>
        [OperationContract]
        EmptyResponse SubmitLearnedDataForAnalysis(TagLearningPackage package);
    }
}
