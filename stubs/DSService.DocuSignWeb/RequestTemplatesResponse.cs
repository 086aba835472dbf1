// Stand-in for DSService.DocuSignWeb.RequestTemplatesResponse (not served by any registry): a wrapped
// message of the generated client proxy of the DocuSign e-signature web service.
namespace DSService.DocuSignWeb
{
    [System.ServiceModel.MessageContract(WrapperName = "RequestTemplatesResponse", WrapperNamespace = "http://www.docusign.net/API/3.0", IsWrapped = true)]
    public class RequestTemplatesResponse
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://www.docusign.net/API/3.0", Order = 0)]
        [System.Xml.Serialization.XmlArrayItem(IsNullable = false)]
        public EnvelopeTemplateDefinition[] RequestTemplatesResult;
    }
}
