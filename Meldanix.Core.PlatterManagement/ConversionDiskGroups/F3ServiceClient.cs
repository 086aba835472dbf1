/*
 * Sends a single document conversion request to a conversion server through a ServiceClient and
 * turns the reply into a ConvertDocumentResponse. The data source, auth token, optional task id
 * and conversion info come from the parameters given at construction. The document id, disk group
 * and files-only flag come from each request.
 */
using Meldanix.PlatterManagement.F3;
using Meldanix.Public;
using Meldanix.Types;
using System;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3ServiceClient : IF3ServiceClient
    {
        private readonly ServiceClient _serviceClient;
        private readonly F3ServiceClientParameters _f3ServiceClientParameters;
        private readonly IConversionInfoConverter _conversionInfoConverter;

        public F3ServiceClient(
            ServiceClient serviceClient, 
            F3ServiceClientParameters f3ServiceClientParameters,
            IConversionInfoConverter conversionInfoConverter)
        {
            _serviceClient = serviceClient;
            _f3ServiceClientParameters = f3ServiceClientParameters;
            _conversionInfoConverter = conversionInfoConverter;
        }

        public ConvertDocumentResponse ConvertDocument(ConvertDocumentRequest convertDocumentRequest)
        {
            IRequest request = _serviceClient.GetRequest("ONBASE\\ConversionServer", @"ConversionService\ConvertDocument");

            // Adding custom parameters to the request 
            request.AddParameter("DataSourceName", _f3ServiceClientParameters.DataSourceName);
            request.AddParameter("AuthTokenID", _f3ServiceClientParameters.AuthTokenId);
            request.AddParameter("DocID", convertDocumentRequest.DocumentId);
            request.AddParameter("CDGID", convertDocumentRequest.ConversionDiskGroupNum);
            request.AddParameter("OnlyNeedFiles", convertDocumentRequest.OnlyNeedFiles);

            // TaskId is sent only when it has a value; otherwise the parameter is left out.
            if (_f3ServiceClientParameters.TaskId != null)
            {
                request.AddParameter("TaskId", _f3ServiceClientParameters.TaskId.Value);
            }

            // The optional conversion info is turned into an ElementList by the converter before
            // it is attached.
            ElementList conversionInfoInput
                = _conversionInfoConverter.GetElementListFromConversionOptionalInfo(_f3ServiceClientParameters.ConversionOptionalInfo);
            request.AddParameter("ConversionInfoInput", conversionInfoInput);

            IResponse response = _serviceClient.Execute(request);
            // Validate runs before any result parameter is read.
            response.Validate();

            // Getting the results from the response object
            bool success = Convert.ToBoolean(response.Parameters.Values["Success"]);
            string errorMessage = success ? string.Empty : Convert.ToString(response.Parameters.Values["ErrorMsg"]);

            return new ConvertDocumentResponse
            {
                Success = success,
                ErrorMessage = errorMessage
            };
        }
    }
}
