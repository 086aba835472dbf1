// Stand-in for DSService.DocuSignWeb.AcknowledgeAuthoritativeCopyExportRequest (not served by any registry): a wrapped
// message of the generated client proxy of the DocuSign e-signature web service.
namespace DSService.DocuSignWeb
{
    [System.ServiceModel.MessageContract(WrapperName = "AcknowledgeAuthoritativeCopyExport", WrapperNamespace = "http://www.docusign.net/API/3.0", IsWrapped = true)]
    public class AcknowledgeAuthoritativeCopyExportRequest
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://www.docusign.net/API/3.0", Order = 0)]
        public string EnvelopeId;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://www.docusign.net/API/3.0", Order = 1)]
        public string TransactionId;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://www.docusign.net/API/3.0", Order = 2)]
        [System.Xml.Serialization.XmlElement(DataType = "base64Binary")]
        public byte[] checkSumHash;
    }
}
