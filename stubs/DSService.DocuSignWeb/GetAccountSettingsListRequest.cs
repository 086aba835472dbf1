// Stand-in for DSService.DocuSignWeb.GetAccountSettingsListRequest (not served by any registry): a wrapped
// message of the generated client proxy of the DocuSign e-signature web service.
namespace DSService.DocuSignWeb
{
    [System.ServiceModel.MessageContract(WrapperName = "GetAccountSettingsList", WrapperNamespace = "http://www.docusign.net/API/3.0", IsWrapped = true)]
    public class GetAccountSettingsListRequest
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://www.docusign.net/API/3.0", Order = 0)]
        public string AccountId;
    }
}
