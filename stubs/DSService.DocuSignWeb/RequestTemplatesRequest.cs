// Stand-in for DSService.DocuSignWeb.RequestTemplatesRequest (not served by any registry): a wrapped
// message of the generated client proxy of the DocuSign e-signature web service.
namespace DSService.DocuSignWeb
{
    [System.ServiceModel.MessageContract(WrapperName = "RequestTemplates", WrapperNamespace = "http://www.docusign.net/API/3.0", IsWrapped = true)]
    public class RequestTemplatesRequest
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://www.docusign.net/API/3.0", Order = 0)]
        public string AccountID;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://www.docusign.net/API/3.0", Order = 1)]
        public bool IncludeAdvancedTemplates;
    }
}
