/*
 * Contract for EIS server calls: raw service requests, blob archive and read, message and
 * serialization schemas, message broker cache resets, data source and operation lookups against a
 * LOB broker URL, and SOAP WSDL retrieval. Many calls come in a blocking and an async form with
 * the same parameters, while some exist only as async.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Meldanix.Types;

namespace Meldanix.Configuration.Repository.ServerMethods
{
    public interface IEISServerMethods
    {
        Response ExecuteServiceRequest(Request request);
        /// <summary>
        /// Both archive forms take an existing blob number and a stream of contents and return a
        /// long.
        /// </summary>
        Task<long> ArchiveBlobDataAsync(long existingblobNum, Stream contents);
        long ArchiveBlobData(long existingblobNum, Stream contents);
        string GetBlobData(long blobNum);
        Task<string> GetBlobDataAsync(long blobNum);
        string GetMessageSchema(long msgTypeNum);
        Task<string> GetMessageSchemaAsync(long msgTypeNum);
        bool ResetMessageBrokerCache();
        Task<bool> ResetMessageBrokerCacheAsync();
        Task<IEnumerable<string>> GetDataSourceNameListAsync(string LOBBUri);
        string GetConfigBlobAsSchema(long blobNum);
        Task<string> GetConfigBlobAsSchemaAsync(long blobNum);
        Task<bool> CheckAvailabilityXSDRootNodeandNameSpaceAsync(string rootNodeName, string rootNameSpace, long eismsgItemTypeNum);
        /// <summary>
        /// Availability checks take a list of message types or one message item type ID and answer
        /// with a bool.
        /// </summary>
        bool CheckMsgInstanceAvailabilityForMsgTypes(List<long> msgTypeList);
        Task<bool> CheckMsgInstanceAvailabilityForMsgTypesAsync(List<long> msgTypeList);
        Task<bool> CheckMsgInstanceAvailabilityForMsgItemTypeAsync(long msgItemTypeID);
        Task<ElementList> GetOperationsInfoAsync(string lobbUrl, string datasource);
        Task<Element> GetOperationRequestAndResponseXsdAsync(string lobbUrl, string datasource, string operationName);
        Task<ElementList> GetMsgItemTypesXsdInfoAsync();
        Task<string> GetSerializationTypeSchemaAsync(long serializationTypeId);
        Task<string> GetOffRampConfigAsync(long blobNum);
        Task<string> ExecuteLOBBrokerOperationAsync(string lobUrl, string dataSourceName, string operationID, string requestMessage);
        Task<string> GetSoapServiceWSDLAsync(string projectName, string serviceName);
    }
}
